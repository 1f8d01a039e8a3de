/*
 * Internal by default, since it has no access modifier; exposes error state plus calls that force
 * rethrow-on-error on or off.
 */
using System;

namespace UniRx
{
    interface ICustomYieldInstructionErrorHandler
    {
		bool HasError { get;}
		Exception Error { get; }
        
		bool IsReThrowOnError { get; }

		void ForceDisableRethrowOnError();

		void ForceEnableRethrowOnError();
    }
}
