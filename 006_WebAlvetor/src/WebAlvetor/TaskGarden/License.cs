using System;
using WebAlvetor.TaskGarden.Core;

namespace WebAlvetor.TaskGarden
{
   /// <summary>
   /// Stores information about a user license.
   /// </summary>
   [Serializable]
   internal sealed class License
   {
      /// <summary>
      /// Current structure version in use.
      /// </summary>
      internal const int kStructureVersion = 1;

      /// <summary>
      /// Order reference.
      /// </summary>
      private readonly string _orderRef;

      /// <summary>
      /// Licensee data.
      /// </summary>
      private readonly string _licensee;

      /// <summary>
      /// Product type.
      /// </summary>
      private readonly LicenseType _type;

      /// <summary>
      /// Expiration time.
      /// </summary>
      private readonly DateTime? _expiry;

      /// <summary>
      /// Description.
      /// </summary>
      private string _description;

      /// <summary>
      /// Constructor.
      /// </summary>
      /// <param name="orderRef">Order reference.</param>
      /// <param name="licensee">Licensee data.</param>
      /// <param name="type">Product type.</param>
      /// <param name="expiry">Expiration time.</param>
      internal License(string orderRef, string licensee, LicenseType type, DateTime? expiry)
      {
         // Every field but _description is fixed here. The type uses default field serialization,
         // so renaming or adding private fields changes its serialized form.
         _orderRef = orderRef;
         _type = type;
         // A null expiry means none was given.
         _expiry = expiry;
         _licensee = licensee;
      }

      /// <summary>
      /// Gets the description of the user.
      /// </summary>
      public string Description
      {
         get
         {
            return _description;
         }

         internal set
         {
            // Only code in this assembly can set the description; it starts null.
            _description = value;
         }
      }

      /// <summary>
      /// Gets the order reference associated to the user, useful for further lookups in the
      /// order management system.
      /// </summary>
      public string OrderRef
      {
         get
         {
            return _orderRef;
         }
      }

      /// <summary>
      /// Passes the licensee data to the user.
      /// </summary>
      public string Licensee
      {
         get
         {
            return _licensee;
         }
      }

      /// <summary>
      /// Gets the type of license.
      /// </summary>
      public LicenseType Type
      {
         get
         {
            return _type;
         }
      }

      /// <summary>
      /// For temporary licenses, gets the expiration date.
      /// </summary>
      public DateTime? Expiry
      {
         get
         {
            return _expiry;
         }
      }
   };
}
