/*
 * Enumerations for imported column data types and ASCII delimiter choices.
 */
namespace DbViewer.Import
{
    public enum ColumnTypes
    {
        Character,
        Numeric,
        Logical,
        Date
    }

    public enum ASCIIDelimiterTypes
    {
        TAB,
        COMMA
    }
}
