/*
 * Pairs display text with a stored value; list controls show only Text.
 */
namespace Ralbevik.DataImport
{
    public class ComboboxItem
    {
        public string Text { get; set; }

        public string Value { get; set; }

        public override string ToString()
        {
            return Text;
        }
    }
}
