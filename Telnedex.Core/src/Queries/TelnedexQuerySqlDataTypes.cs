/*
 * Type names mapped to SQL Server column type strings for a condition's SqlDataType.
 */
namespace Telnedex.Core.Queries;

public static class TelnedexQuerySqlDataTypes
{
    /// <summary>
    /// ShortText caps text at 2000 characters, while LongText uses nvarchar(max) for unbounded
    /// text.
    /// </summary>
    public static readonly string ShortText = "nvarchar(2000)";
    public static readonly string LongText  = "nvarchar(max)";
    public static readonly string Guid      = "uniqueidentifier";
    /// <summary>
    /// datetimeoffset(7) keeps the time zone offset with 100-nanosecond precision.
    /// </summary>
    public static readonly string DateTime  = "datetimeoffset(7)";
    public static readonly string Int       = "int";
    public static readonly string Long      = "bigint";
    public static readonly string Double    = "float";
    /// <summary>
    /// decimal(19,5) allows 19 digits in total, 5 of them after the decimal point.
    /// </summary>
    public static readonly string Decimal   = "decimal(19,5)";
    public static readonly string Boolean   = "bit";
}
