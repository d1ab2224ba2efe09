using Telnedex.Core.Queries;

namespace Telnedex.Core.Entities.Collections;

/// <summary>
/// An indexed column computed from the value at JsonPath, typed by one of TelnedexQuerySqlDataTypes.
/// </summary>
public sealed class TelnedexComputedColumn
{
    public string Name { get; set; } = string.Empty;
    public string JsonPath { get; set; } = string.Empty;
    public string SqlDataType { get; set; } = TelnedexQuerySqlDataTypes.ShortText;
}
