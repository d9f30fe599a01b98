/*
 * Builds LPCValue instances by calling the matching As- setter on a fresh value; Create() leaves
 * the default undefined type, and CreateArray and CreateMapping wrap new empty containers that
 * callers fill through AsArray or AsMapping.
 */
namespace Logic.LPC
{
    public static class LPCValueFactory
    {
        public static LPCValue Create() { return new LPCValue(); }

        public static LPCValue Create(int v) { LPCValue r = new LPCValue(); r.AsInt = v; return r; }

        public static LPCValue Create(float v) { LPCValue r = new LPCValue(); r.AsFloat = v; return r; }

        /// <summary>
        /// A null string still produces a STRING value holding null.
        /// </summary>
        public static LPCValue Create(string v) { LPCValue r = new LPCValue(); r.AsString = v; return r; }

        public static LPCValue Create(byte[] v) { LPCValue r = new LPCValue(); r.AsBuffer = v; return r; }

        public static LPCValue Create(LPCArray v) { LPCValue r = new LPCValue(); r.AsArray = v; return r; }

        public static LPCValue Create(LPCMapping v) { LPCValue r = new LPCValue(); r.AsMapping = v; return r; }

        public static LPCValue CreateArray() { return Create(new LPCArray()); }

        public static LPCValue CreateMapping() { return Create(new LPCMapping()); }
    }
}
