/*
 * Groups a JSON key path, SQL data type name, order-by flag and optional DocumentQuery, usable
 * only inside this assembly.
 */
namespace Telnedex.Core.Entities.DocumentQuery;

internal sealed class OuterApplyOptions
{
    public string JsonKeyPath { get; set; } = string.Empty;
    public string SqlDataType { get; set; } = string.Empty;
    public bool OrderByMode { get; set; }
    public DocumentQuery? DocumentQuery { get; set; }
}
