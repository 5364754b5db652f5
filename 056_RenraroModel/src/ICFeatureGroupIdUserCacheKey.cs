/*
 * Key pairing a user id with a security group id.
 */
using System;

namespace Renraro.Model
{
    public interface ICFeatureGroupIdUserCacheKey
    {
        string UserId { get; }
        Guid SecurityGroupId { get; }
    }
}
