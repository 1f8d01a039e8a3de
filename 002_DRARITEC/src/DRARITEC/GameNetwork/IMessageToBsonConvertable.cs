/*
 * Contract for a message with a name, an error string and an ordered list of loose values that a
 * converter turns into bytes.
 */
using System;
using System.Collections.Generic;

namespace DRARITEC.GameNetwork
{
    public interface IMessageToBsonConvertable
    {
        List<Object> Items { get; set; }
        String MessageName { get; set; }
        String ErrorString { get; set; }
    }
}
