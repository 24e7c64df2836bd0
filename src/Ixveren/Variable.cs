/*
 * Pairs a type name with a raw pointer, and updated flags a value not yet copied by viewers.
 */
using System.Windows.Forms;

namespace Ixveren
{
    public class Variable
    {
        public unsafe Variable(string t, void* p)
        {
            type = t;
            pointer = p;
        }

        public string type; // 型
        public unsafe void* pointer; // アドレスを含むcsharp系オブジェクト
        public bool updated;
    }
}
