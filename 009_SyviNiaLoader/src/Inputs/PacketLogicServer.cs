/*
 * Input container whose Form call returns a new PacketLogicForm bound to this instance each time.
 */
using System.Windows.Forms;
using SyviNia.Loader.Display;
using Gen = System.Collections.Generic;
using SyviNia.Loader.Formats;

namespace SyviNia.Loader.Inputs
{
    public class PacketLogicServer : SyviNia.Loader.Inputs.InputContainer
    {
        public override ParentForm Form()
        {
            return new SyviNia.Loader.Display.PacketLogicForm(this);
        }
    }
}
