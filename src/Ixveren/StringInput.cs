/*
 * Abstract string input device with one native string. set reads "Text" from the property table
 * and raises the flag. update encodes the text as null-terminated Shift_JIS bytes and hands them
 * to the native string setter.
 */
namespace Ixveren
{
    abstract class StringInput : InputDevice
    {
        private string output;
        protected StringInput(string key, SerializableHashtable property)
            : base(key, property)
        {
            createInstance("string");
            set();
        }
        protected void set()
        {
            output = property.tryGetValue<string>("Text", "");
            flags[0] = 1;
        }
        unsafe protected override void update()
        {
            fixed (void* ptr = System.Text.Encoding.GetEncoding("shift_jis").GetBytes(output + "\0"))
                Unmanaged.I.entry<Unmanaged.vpp>("set__string")(ptr, instances[0].pointer);
        }
    }
}
