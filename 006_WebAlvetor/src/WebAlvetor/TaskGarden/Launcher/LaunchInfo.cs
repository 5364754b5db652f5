using System;
using System.Runtime.Serialization;
using System.Security;
using WebAlvetor.TaskGarden.Core;

namespace WebAlvetor.TaskGarden.Launcher
{
   /// <summary>
   /// Additional information about launching the process. Only used server-side.
   /// </summary>
   [Serializable]
   internal sealed class LaunchInfo:ISerializable
   {
      /// <summary>
      /// Name of the user.
      /// </summary>
      public string UserName;

      /// <summary>
      /// Domain of the user.
      /// </summary>
      public string Domain;

      /// <summary>
      /// The user's password.
      /// </summary>
      public SecureString Password;

      /// <summary>
      /// Whether to load the user's profile.
      /// </summary>
      public bool LoadProfile;

      /// <summary>
      /// Path of the executable.
      /// </summary>
      public string ExecutablePath;

      /// <summary>
      /// Directory to run the executable in.
      /// </summary>
      public string Directory;

      /// <summary>
      /// Command line parameters.
      /// </summary>
      public string CommandLine;

      /// <summary>
      /// Constructor.
      /// </summary>
      /// <param name="userName">The name of the user.</param>
      /// <param name="domain">The domain of the user.</param>
      /// <param name="password"> The user's password.</param>
      /// <param name="loadProfile">Whether to load the user's profile.</param>
      /// <param name="executablePath">The path of the executable.</param>
      /// <param name="directory">The directory to start in.</param>
      /// <param name="commandLine">Command line parameters.</param>
      public LaunchInfo(string userName, string domain, SecureString password, bool loadProfile, string executablePath, string directory, string commandLine)
      {
         UserName = userName;
         Domain = domain;
         // The SecureString is stored as given, not copied, so disposing it elsewhere affects this
         // object.
         Password = password;
         LoadProfile = loadProfile;
         ExecutablePath = executablePath;
         Directory = directory;
         CommandLine = commandLine;
      }

      /// <summary>
      /// Deserialization constructor.
      /// </summary>
      /// <param name="info">Serialization info.</param>
      /// <param name="context">Streaming context.</param>
      internal LaunchInfo(SerializationInfo info, StreamingContext context)
      {
         // Keys must match those written in GetObjectData. The formatter reaches this internal
         // constructor through reflection.
         UserName = info.GetString(ManifestStrings.ResolveString(-42295431));
         Domain = info.GetString(ManifestStrings.ResolveString(-42064051));
         // SecureString can't be serialized directly, so the password travels as the string from
         // IoHelpers.EncodeSecureString and is rebuilt here.
         Password = IoHelpers.DecodeSecureString(info.GetString(ManifestStrings.ResolveString(-42030640)));
         LoadProfile = info.GetBoolean(ManifestStrings.ResolveString(-42344562));
         ExecutablePath = info.GetString(ManifestStrings.ResolveString(-42344560));
         Directory = info.GetString(ManifestStrings.ResolveString(-42183829));
         CommandLine = info.GetString(ManifestStrings.ResolveString(-42393624));
      }

      /// <summary>
      /// Serializes the object's data.
      /// </summary>
      /// <param name="info">Target store.</param>
      /// <param name="context">Streaming context.</param>
      [SecurityCritical]
      public void GetObjectData(SerializationInfo info, StreamingContext context)
      {
         info.AddValue(ManifestStrings.ResolveString(-42295431), UserName);
         info.AddValue(ManifestStrings.ResolveString(-42064051), Domain);
         // This encoder and the decoder in the deserialization constructor must stay paired.
         info.AddValue(ManifestStrings.ResolveString(-42030640), IoHelpers.EncodeSecureString(Password));
         info.AddValue(ManifestStrings.ResolveString(-42344562), LoadProfile);
         info.AddValue(ManifestStrings.ResolveString(-42344560), ExecutablePath);
         info.AddValue(ManifestStrings.ResolveString(-42183829), Directory);
         info.AddValue(ManifestStrings.ResolveString(-42393624), CommandLine);
      }
   };
}
