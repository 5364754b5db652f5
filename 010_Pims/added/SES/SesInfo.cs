extern alias core;
using core::Pims;
using Renraro;
using Renraro.Model;

namespace SES
{
    /// <summary>The client's session, opened by GateManager.CheckPoint, and the user it is for.</summary>
    public static class SesInfo
    {
        public static ISesInfo Current { get; private set; }

        public static ICommonUserInfo CommonUserInfo { get; private set; }

        public static bool HasAccess => !Current.ValidateAccess().HasFailed;

        /// <summary>Holds the session; its user is read from the database.</summary>
        public static void Open(ISesInfo sesInfo, string userId)
        {
            CommonUserInfo = sesInfo.CommonUserInfo ?? sesInfo.DAL.Users.GetUser(userId) ?? throw new PUserDoesNotExistException();
            Current = sesInfo;
        }
    }
}
