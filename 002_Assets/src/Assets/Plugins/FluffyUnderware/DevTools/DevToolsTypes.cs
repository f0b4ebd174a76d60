/*
 * Declares inspector attribute options, message and clamping enums, and contracts for singletons,
 * object pools and pooled items.
 */
namespace FluffyUnderware.DevTools
{
	public enum AttributeOptionsFlags
	{
		None = 0,
		Compact = 1,
		Clipboard = 128,
		Zero = 256,
		One = 512,
		Negate = 1024,
		/// <summary>
		/// Full is 1920, the sum of Clipboard, Zero, One and Negate (128 + 256 + 512 + 1024);
		/// FullCompact adds Compact (1) for 1921.
		/// </summary>
		Full = 1920,
		FullCompact = 1921,
	}

	public enum DTMessageType
	{
		None = 0,
		Info = 1,
		Warning = 2,
		Error = 3,
	}

	public enum DTValueClamping
	{
		None = 0,
		Min = 1,
		Max = 2,
		Range = 3,
	}

	public interface IDTGroupParsingAttribute
	{
		string Path { get; }
	}

	public interface IDTSingleton
	{
		void MergeDoubleLoaded(IDTSingleton newInstance);
	}

	public interface IPool
	{
		string Identifier { get; set; }
		PoolSettings Settings { get; }
		void Clear();
		void Reset();
		void Update();
		int Count { get; }
	}

	public interface IPoolable
	{
		void OnBeforePush();
		void OnAfterPop();
	}
}
