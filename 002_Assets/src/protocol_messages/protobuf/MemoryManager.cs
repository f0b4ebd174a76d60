/*
 * Disposable stack contract for reusing MemoryStream objects through Pop and Push.
 */
using System;
using System.IO;

namespace SilentOrbit.ProtocolBuffers
{
	public interface MemoryStreamStack : IDisposable
	{
		MemoryStream Pop();

		void Push(MemoryStream stream);
	}
}
