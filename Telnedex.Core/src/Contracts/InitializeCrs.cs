/*
 * Request messages for IGrpcInitializeService. InitializeCr configures four environments with the
 * same four members each, numbered in consecutive blocks of four Orders from 1 to 16. A member
 * added later needs an Order above 16 to keep the existing numbers stable.
 */
using System.Runtime.Serialization;

namespace Telnedex.Core.Contracts;

[DataContract]
public class InitializeCr
{
    /// <summary>
    /// With every member left at its default, the environments carry these names, RegenerateKeys
    /// and OverwriteSettings are false, and EnableSystemCache is true.
    /// </summary>
    [DataMember(Order = 1)] public string DevInstanceName { get; set; } = "Development";

    [DataMember(Order = 2)] public bool DevRegenerateKeys { get; set; } = false;

    [DataMember(Order = 3)] public bool DevOverwriteSettings { get; set; } = false;

    [DataMember(Order = 4)] public bool DevEnableSystemCache { get; set; } = true;

    [DataMember(Order = 5)] public string StagingInstanceName { get; set; } = "Staging";

    [DataMember(Order = 6)] public bool StagingRegenerateKeys { get; set; } = false;

    [DataMember(Order = 7)] public bool StagingOverwriteSettings { get; set; } = false;

    [DataMember(Order = 8)] public bool StagingEnableSystemCache { get; set; } = true;

    [DataMember(Order = 9)] public string QaInstanceName { get; set; } = "QA";

    [DataMember(Order = 10)] public bool QaRegenerateKeys { get; set; } = false;

    [DataMember(Order = 11)] public bool QaOverwriteSettings { get; set; } = false;

    [DataMember(Order = 12)] public bool QaEnableSystemCache { get; set; } = true;

    [DataMember(Order = 13)] public string ProdInstanceName { get; set; } = "Production";

    [DataMember(Order = 14)] public bool ProdRegenerateKeys { get; set; } = false;

    [DataMember(Order = 15)] public bool ProdOverwriteSettings { get; set; } = false;

    [DataMember(Order = 16)] public bool ProdEnableSystemCache { get; set; } = true;
}

/// <summary>
/// Has no members, because ResetDatabaseAsync takes nothing from the caller.
/// </summary>
[DataContract]
public class ResetCr
{
}
