/*
 * Represents one log found through a PC container's event log session: it reports the NT data
 * type, builds its WMI connection string from the parent's name and writes a trace line on Update
 * only while enabled.
 */
using SyviNia.Library;
using SyviNia.Loader.Display;

namespace SyviNia.Loader.Inputs {
    public class InputEventSessionLog : Input {
        public InputEventSessionLog() { }
        
        public override string GetDataType() {
            return "NT";
        }

        public override string GetConnectionString() {
            return "\\\\" + Parent.InputName + "\\root\\cimv2";
        }

        public override void Update() {
            if (Enabled) {
                ThreadTrace.Write("InputEventLog.Update: Updating '{0}'", GetDisplayPath());
            }
        }
    }
}
