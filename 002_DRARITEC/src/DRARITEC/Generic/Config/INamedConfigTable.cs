/*
 * Config table that adds a Name, the kind IConfig.GetTable<T>(string name) requires.
 */
using DRARITEC.Generic.Config;

namespace DRARITEC.Generic.Config
{
    public interface INamedConfigTable : IConfigTable
    {
        string Name { get;  }
    }
}
