/*
 * Provides one shared operand whose kind is always AtomKind.Simple. The private constructor makes
 * Instance, set by the static initializer, the only object of this type.
 */
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO.Compression;
using System.Runtime.Versioning;
using System.Security.Cryptography;
using System.Security.Permissions;
using Microsoft.Win32;
using WebAlvetor.IG;
using WebAlvetor.IG.Annotations;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Barcodes;
using WebAlvetor.IG.Codecs;
using WebAlvetor.IG.Content;
using WebAlvetor.IG.Elements;
using WebAlvetor.IG.Emulators;
using WebAlvetor.IG.Xembeds;
internal sealed class DefaultOperand : BaseOperand {
private DefaultOperand() : base() {}
public static readonly DefaultOperand Instance = new DefaultOperand();
public override AtomKind __n1dd7d985a9f3c6f44c36817f() {
return AtomKind.Simple;
}}
