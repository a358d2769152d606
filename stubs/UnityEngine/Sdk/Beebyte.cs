// Stand-in for the Beebyte obfuscator's attributes: markers only, they do nothing at run time.
using System;

namespace Beebyte.Obfuscator
{
    [AttributeUsage(AttributeTargets.All)]
    public class SkipRenameAttribute : Attribute { }
}
