using System;
using System.IO;
using System.Reflection;

namespace BririMex.Host
{
    /// <summary>
    /// Plays the desktop host: creates the component and calls one of its methods by name, late-bound.
    /// Usage: Host.exe METHOD [ARG...]
    /// </summary>
    public static class Program
    {
        public static int Main(string[] strArgs)
        {
            if (strArgs.Length == 0)
            {
                Console.Error.WriteLine("Usage: Host.exe METHOD [ARG...]");
                // Exit code 2 marks a usage error: no method name, an unknown method or a missing
                // argument. 0 means the call returned.
                return (2);
            }
            WELVANIXExtensions objExtensions = new WELVANIXExtensions();
            // The name match is case-sensitive. An overloaded name makes GetMethod throw
            // AmbiguousMatchException instead of returning null.
            MethodInfo objMethod = typeof(WELVANIXExtensions).GetMethod(strArgs[0], BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static);
            if (objMethod == null)
            {
                Console.Error.WriteLine("No public method named " + strArgs[0]);
                return (2);
            }

            // An out parameter takes no argument; every other parameter, ref included, takes the next one.
            ParameterInfo[] colParams = objMethod.GetParameters();
            object[] objValues = new object[colParams.Length];
            // This is the index of the next command-line argument. Arguments left over after the
            // last parameter are ignored.
            int intArg = 1;
            for (int intPos = 0; intPos < colParams.Length; intPos++)
            {
                if (colParams[intPos].IsOut)
                {
                    continue;
                }
                if (intArg >= strArgs.Length)
                {
                    Console.Error.WriteLine("Missing argument " + colParams[intPos].Name);
                    return (2);
                }
                Type objType = colParams[intPos].ParameterType;
                if (objType.IsByRef)
                {
                    // A ref parameter's type is a by-ref type such as Int32&, which
                    // Convert.ChangeType cannot target, so its element type is used.
                    objType = objType.GetElementType();
                }
                // Text that does not convert to the parameter's type throws here rather than
                // giving exit code 2.
                objValues[intPos] = Convert.ChangeType(strArgs[intArg++], objType);
            }

            // Invoke writes out and ref results back into objValues, which the loop below prints.
            object objResult = objMethod.Invoke(objMethod.IsStatic ? null : objExtensions, objValues);
            PrintResult(objResult);
            for (int intPos = 0; intPos < colParams.Length; intPos++)
            {
                if (colParams[intPos].ParameterType.IsByRef)
                {
                    Console.WriteLine(colParams[intPos].Name + " = " + objValues[intPos]);
                }
            }
            return (0);
        }

        private static void PrintResult(object objResult)
        {
            WELVANIXExtensions.VancoOfferingCollection colOfferings = objResult as WELVANIXExtensions.VancoOfferingCollection;
            StreamReader objReader = objResult as StreamReader;
            if (colOfferings != null)
            {
                // Walked with the collection's own cursor, as the host does.
                colOfferings.Reset();
                while (colOfferings.MoveNext())
                {
                    string strLine = "";
                    // Only the interface's properties are printed, not any others on the concrete
                    // class.
                    foreach (PropertyInfo objProperty in typeof(IVancoOffering).GetProperties())
                    {
                        strLine += objProperty.Name + "=" + objProperty.GetValue(colOfferings.Current) + " ";
                    }
                    Console.WriteLine(strLine.TrimEnd());
                }
            }
            else if (objReader != null)
            {
                Console.Write(objReader.ReadToEnd());
                objReader.Close();
            }
            else
            {
                Console.WriteLine(objResult == null ? "(null)" : objResult.ToString());
            }
        }
    }
}
