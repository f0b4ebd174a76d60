/*
 * Declares request outcomes and request kinds; RequestType starts at 10, so 0 names no kind.
 */
namespace Assets.HttpService
{
	public enum RequestResult
	{
		eRequestResult_Success = 0,
		eRequestResult_Failed = 1,
	}

	public enum RequestType
	{
		QueueAuthenticated = 10,
		QueueAnonymous = 20,
	}
}
