/*
 * A TextBox subclass adding no behaviour; forms set its colours and border themselves.
 */
using System.Windows.Forms;

namespace Ralbevik.DataImport.Design
{
    public class FormTextbox : TextBox
    {
    }
}
