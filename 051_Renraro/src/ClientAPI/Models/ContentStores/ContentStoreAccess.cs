/*
 * Three access levels; an unset value defaults to Admin, the zero member.
 */
using Renraro.Model;

namespace Renraro.ClientAPI.Models.ContentStores
{
    public enum ContentStoreAccess
    {
        Admin,
        Private,
        Public
    }
}
