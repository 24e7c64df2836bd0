/*
 * An ANTLR tree node that also holds interpreter data for that node: an index, literal values, a
 * function binding, native instances and call parameters. The adaptor makes the parser build
 * IxverenTree nodes. DupNode copies only the token, so a duplicated node starts with none of this
 * extra data.
 */
using System.Collections.Generic;
using Antlr.Runtime;
using Antlr.Runtime.Tree;

namespace Ixveren
{
    public class IxverenTree : CommonTree
    {
        public int index = -1;
        public delegate void v();
        public unsafe delegate void vp(void* a);
        public object functionPointer = null;
        public IxverenTree function = null;
        public v destructor = null;
        public vp entry;
        public double DOUBLE;
        public int INT;
        public byte[] STRING;
        public List<Variable> instances = new List<Variable>();
        public string functionName = "";
        public string nameOfModule = "";
        public unsafe void*[] parameters = new void*[] { };
        public unsafe IxverenTree(IToken t) : base(t)
        { }
        /// <summary>
        /// Hides the base GetChild so callers get typed children. The cast throws if a child is not
        /// an IxverenTree.
        /// </summary>
        public new IxverenTree GetChild(int i)
        {
            return (IxverenTree)base.GetChild(i);
        }
    }
    /// <summary>
    /// Subclasses IxverenTree so that error nodes can sit in the same typed tree. It ignores the
    /// stop token and the exception.
    /// </summary>
    class IxverenErrorNode : IxverenTree
    {
        public IxverenErrorNode(ITokenStream input, IToken start, IToken stop, RecognitionException e)
            : base(start)
        { }
    }
    class IxverenTreeAdaptor : CommonTreeAdaptor
    {
        public override object Create(IToken t)
        {
            return new IxverenTree(t);
        }
        public override object DupNode(object t)
        {
            return t == null ? null : Create(((IxverenTree)t).Token);
        }
    }
}
