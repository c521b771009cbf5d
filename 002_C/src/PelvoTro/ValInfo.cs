using System.Runtime.InteropServices;
using PelvoTro;

namespace PelvoTro
{
    public class ValInfo
    {
        public ValInfo()
        {
            // Field initializers run before this body, so sName ends up null rather than the
            // padded string from its declaration.
            this.pHandler = null; this.t = ValType.VALTYPE_HEADING; this.sName = null;
            index = -1; pParent = null; bReset = false; bError = false;
        }

        public ValType t;


        // Current value, in union format.
        public Value value;

        // Specifies the default value to use, in union format.
        public DefaultValue defaultValue;

        // Specifies the incriment value to use, in union format.
        public IncrimentValue incrimentValue;


        public string sName = new string(new char[DefineConstants.MAX_VALUE_NAME_LENGTH]);
        public SettingsHandler pHandler = null;
        public int index = -1;
        public ValInfo pParent = null;
        public bool bReset = false;
        public bool bError = false;

        // Basic value - union between three types.
        [StructLayout(LayoutKind.Explicit)]
        public struct Value
        {
            /// <summary>
            /// All three fields share offset 0. Writing any one of them overwrites the others, and
            /// reading a field other than the one last written reinterprets the same bits.
            /// </summary>
            [FieldOffset(0)]
            public bool b;
            [FieldOffset(0)]
            public int i;
            [FieldOffset(0)]
            public float f;
        };

        // Specifies the default value to use, in union format.
        [StructLayout(LayoutKind.Explicit)]
        public struct DefaultValue
        {
            /// <summary>
            /// The same overlap rule as in Value applies here and in IncrimentValue.
            /// </summary>
            [FieldOffset(0)]
            public bool bDefault;

            [FieldOffset(0)]
            public int iDefault;

            [FieldOffset(0)]
            public float fDefault;
        };

        // Specifies the incriment value to use, in union format.
        [StructLayout(LayoutKind.Explicit)]
        public struct IncrimentValue
        {
            [FieldOffset(0)]
            public int iInc;

            [FieldOffset(0)]
            public float fInc;
        };
    }
}
