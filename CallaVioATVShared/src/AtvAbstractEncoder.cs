/*
 * Abstract base for format encoders. Each encoder has a Format tag, an Error message that
 * subclasses set when they fail, and a log line for the start of encoding. It also has a keyed
 * variable lookup, and FindVariable throws KeyNotFoundException when the key is absent.
 */
using System;
using System.Collections.Generic;

namespace CallaVio.ATV.Shared
{
    public abstract class AtvAbstractEncoder<TAtvIBlock> : AtvIEncoder<TAtvIBlock>
        where TAtvIBlock : AtvIBlock
    {
        protected string errorString;

        protected Dictionary<string, object> variables = new Dictionary<string, object>();

        public abstract AtvFileFormat Format { get; }

        public abstract byte[] Encode(TAtvIBlock _block);

        public string Error { get { return errorString; } }

        protected void PrintStartInfo()
        {
            Console.WriteLine(" Encode Start : " + Format.ToString());
        }

        public object FindVariable(string _key)
        {
            return variables[_key];
        }
    }
}
