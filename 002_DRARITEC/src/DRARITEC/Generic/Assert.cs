/*
 * Assertion helper whose calls are compiled out unless ENABLE_ASSERT is defined. When the
 * condition is false it throws a plain Exception whose text holds the optional message and the
 * caller's file and line.
 */
using System;
using System.Diagnostics;
using System.Text;

namespace DRARITEC.Generic
{
	public static class Assert
    {
        [Conditional ("ENABLE_ASSERT")]
        public static void Is(bool condition, string message = null)
        {
            if (!condition)
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("ASSERT");
                if (!string.IsNullOrEmpty(message))
                {
                    sb.Append(" : ").Append(message);
                }

                // Frame 1 is the method that called Is; its file name and line number are read
                // from debug symbols when they are available.
                StackFrame stack = new StackTrace(true).GetFrame(1);
                sb.Append(" (at ").Append(stack.GetFileName()).Append(":").Append(stack.GetFileLineNumber()).Append(")");

                throw new Exception(sb.ToString());
            }
        }
    }
}
