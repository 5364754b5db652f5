/*
 * Contract that reads feature-group permits from an IDataReader and answers permit queries per
 * user and security group.
 */
using System;
using System.Data;

namespace Renraro.Model
{
    public interface ICFeatureGroupUserPermits
    {
        void ReadFeatureGroups(IDataReader reader);
        Permits GetUserPermits(string userId, Guid securityGroupId);
        bool HasPermits(string userId, Guid securityGroupId, Permits permits);
    }
}
