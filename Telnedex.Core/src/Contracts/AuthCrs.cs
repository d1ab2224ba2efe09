/*
 * Request messages for the authentication and service-account operations of
 * IGrpcAuthenticateService. Each class is a DataContract whose DataMember Order values
 * protobuf-net uses as wire field numbers, so renumbering or reusing an Order breaks peers built
 * against the current numbers. Every string property starts as string.Empty.
 */
using System.Runtime.Serialization;

namespace Telnedex.Core.Contracts;

[DataContract]
public class AuthenticateCr
{
    [DataMember(Order = 1)] public string Id { get; set; } = string.Empty;

    [DataMember(Order = 2)] public string Secret { get; set; } = string.Empty;

    [DataMember(Order = 3)] public string Totp { get; set; } = string.Empty;
}

[DataContract]
public class VerifyTokenCr
{
    [DataMember(Order = 1)] public string Token { get; set; } = string.Empty;
}

[DataContract]
public class DeleteServiceAccountCr
{
    [DataMember(Order = 1)] public string Token { get; set; } = string.Empty;


    [DataMember(Order = 2)] public string Id { get; set; } = string.Empty;
}

/// <summary>
/// Besides GetServiceAccountAsync, UpdateServiceAccountSecretAsync also takes this message, so
/// Token and Id are all that operation receives.
/// </summary>
[DataContract]
public class GetServiceAccountCr
{
    [DataMember(Order = 1)] public string Token { get; set; } = string.Empty;


    [DataMember(Order = 2)] public string Id { get; set; } = string.Empty;
}

[DataContract]
public class GetServiceAccountsByProjectCr
{
    [DataMember(Order = 1)] public string Token { get; set; } = string.Empty;

    [DataMember(Order = 2)] public string ProjectName { get; set; } = string.Empty;
}

/// <summary>
/// The changes travel as one JSON string in UpdateJson, and both UpdateServiceAccountAsync and
/// UpdateServiceAccountProjectsAsync accept this same shape.
/// </summary>
[DataContract]
public class UpdateServiceAccountCr
{
    [DataMember(Order = 1)] public string Token { get; set; } = string.Empty;


    [DataMember(Order = 2)] public string Id { get; set; } = string.Empty;

    [DataMember(Order = 3)] public string UpdateJson { get; set; } = string.Empty;
}

[DataContract]
public class AddServiceAccountCr
{
    [DataMember(Order = 1)] public string Token { get; set; } = string.Empty;

    [DataMember(Order = 2)] public string ServiceAccountJson { get; set; } = string.Empty;
}
