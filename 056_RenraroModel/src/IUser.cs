/*
 * Core user account fields: access type, directory origin flag, string id, active and editor
 * flags, last logon and interface language, plus validation.
 */
using System;

namespace Renraro.Model
{
    public interface IUser
    {
        UserAccessType AccessType { get; set; }
        bool FromAD { get; set; }
        string Id { get; set; }
        bool IsActive { get; set; }
        bool IsEditor { get; set; }
        /// <summary>
        /// A nullable DateTimeOffset, so it can be absent and keeps its offset when present.
        /// </summary>
        DateTimeOffset? LastLogon { get; set; }
        UserInterfaceLanguage InterfaceLanguage { get; set; }
        void Validate();
    }
}
