/*
 * Wire message: a type tag and an untyped payload list.
 */
using System.Collections.Generic;

namespace Model.ServerModel
{
    public class Package
    {
        public List<object> Data { get; set; }
        public PackageType PackageType { get; set; }
    }
}
