namespace Telnedex.Core.Queries;

/// <summary>
/// Marks what a TelnedexQueryConditionList may hold: conditions and groups.
/// </summary>
public interface ITelnedexQueryListItemBase
{
}
