/*
 * Declares the generator's option enums and module contracts: resource collections, loaders that
 * create or destroy components for a module, and the interfaces through which a module answers a
 * slot's data request.
 */
using UnityEngine;

namespace FluffyUnderware.Curvy.Generator
{
	public enum CGColliderEnum
	{
		None = 0,
		Mesh = 1,
		Box = 2,
		Sphere = 3,
	}

	public enum CGKeepAspectMode
	{
		Off = 0,
		ScaleU = 1,
		ScaleV = 2,
	}

	public enum CGReferenceMode
	{
		Source = 0,
		Self = 1,
	}

	public enum CGUVEnum
	{
		U = 0,
		V = 1,
	}

	public enum CGYesNoAuto
	{
		Yes = 0,
		No = 1,
		Auto = 2,
	}

	public interface ICGResourceCollection
	{
		int Count { get; }
		Component[] ItemsArray { get; }
	}

	public interface ICGResourceLoader
	{
		Component Create(CGModule module, string context);
		void Destroy(CGModule module, Component obj, string context, bool kill);
	}

	public interface IExternalInput
	{
		bool SupportsIPE { get; }
	}

	public interface IOnRequestPath : IOnRequestProcessing
	{
		float PathLength { get; }
		bool PathIsClosed { get; }
	}

	public interface IOnRequestProcessing
	{
		/// <summary>
		/// requests is a params array, so a caller may pass none, and the implementation then gets
		/// an empty array.
		/// </summary>
		CGData[] OnSlotDataRequest(CGModuleInputSlot requestedBy, CGModuleOutputSlot requestedSlot, params CGDataRequestParameter[] requests);
	}
}
