// Stand-in for the loading program's plug-in interface; the program itself is not rebuilt here.
using System;
using System.Collections.Generic;

namespace MainFormWithIterface
{
    public interface IDrawMethod
    {
        (string[] DrawName, Action<Dictionary<string, string>, Dictionary<string, double>, List<ulong>> DrawFun) DrawMethod();
    }
}
