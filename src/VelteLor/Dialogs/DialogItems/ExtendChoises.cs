/*
 * Lists four choices numbered implicitly from 0 to 3, so reordering the members changes their
 * values.
 */
using System.Windows.Forms;

namespace VelteLor.Dialogs.DialogItems
{
    public enum ExtendChoises{
        None,
        Lower,
        Upper,
        Lower_Upper
    }
}
