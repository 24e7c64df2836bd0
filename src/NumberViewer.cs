/*
 * Shows clone's native value as label text. transfer passes a variable's and clone's pointers to a
 * native entry named by type; update fills a buffer through a get entry, decodes it by type name,
 * then fits the window to the label.
 */
using System;
using System.Windows.Forms;

namespace Ixveren {
	class NumberViewer : Viewer {
		public NumberViewer(string _Text, SerializableHashtable _property) : base(_Text, _property) {
			Controls.Add(new Label(){
				AutoSize = true,
				Name = "Label"
			});
			ClientSize = Controls["Label"].Size;
		}
		protected override unsafe void transfer(Variable variable) {
			Unmanaged.I.entry<Unmanaged.vppp>("transfer__"+variable.type).Invoke(
				variable.pointer, null, clone.pointer
			);
		}
		public override unsafe void update() {
			// Eight bytes hold the widest listed types, long and double; the smaller types decode
			// only the leading bytes.
			var bytes = new byte[8];
			fixed(void* pointer = bytes) {
				Unmanaged.I.entry<Unmanaged.vpp>("get__"+clone.type)(clone.pointer, pointer);
			}
			// An unlisted type leaves the label text unchanged, but the window is still refit to
			// the label.
			switch(clone.type) {
				case "byte":	Controls["Label"].Text = bytes[0].ToString();				break;
				case "short":	Controls["Label"].Text = BitConverter.ToInt16(bytes, 0).ToString();	break;
				case "int":	Controls["Label"].Text = BitConverter.ToInt32(bytes, 0).ToString();	break;
				case "long":	Controls["Label"].Text = BitConverter.ToInt64(bytes, 0).ToString();	break;
				case "GLuint":	Controls["Label"].Text = BitConverter.ToUInt32(bytes, 0).ToString();	break;
				case "float":	Controls["Label"].Text = BitConverter.ToSingle(bytes, 0).ToString();	break;
				case "double":	Controls["Label"].Text = BitConverter.ToDouble(bytes, 0).ToString();	break;
			}
			ClientSize = Controls["Label"].Size;
		}
		protected override void setIndividualProperty() {}
		public override void updateGUI() {}
	}
}
