/*
 * Builds one long text in memory and writes it to a file inside a folder the caller gives.
 * SaveToFolder checks the folder argument, gets a writer from IndentWriter.Promote and passes a
 * fresh StringBuilder and that writer down a fixed tree of private helpers. Each helper appends,
 * in a fixed order, string-table entries looked up by number, mixed with whatever the writer's
 * ImageIndent, Indent, OptionalNewLine, OptionalBoolean and CloseBlock calls return. The builder
 * and the writer are the only state the helpers share, so the output is set entirely by the order
 * of the calls. The file name also comes from the string table, through GetFileName.
 */
using System;
using System.Text;

/// <summary>
/// The class holds no fields. Everything it produces is assembled during each SaveToFolder call
/// from the string table and the one writer passed along, so nothing is kept in this class between
/// calls.
/// </summary>
internal static class SettingsExporter {
 /// <summary>
 /// Returns false without touching the disk when directory is null or has length zero. Otherwise it
 /// returns true only after the whole text has been written. A directory made only of spaces passes
 /// this check. Exceptions from Path.Combine, the helpers or the file write propagate to the caller
 /// rather than becoming false.
 /// </summary>
 public static bool SaveToFolder(string directory) {
  if (directory == null || directory.Length == (0)) {
   return false;
  }
  // Path.Combine joins the folder with the name from the string table. If that name were itself a
  // rooted path, Combine would return it as is and the folder argument would have no effect.
  String filename = System.IO.Path.Combine(directory, GetFileName());
  // One writer instance is obtained here and handed to every helper below, so each ImageIndent,
  // Indent, OptionalNewLine, OptionalBoolean and CloseBlock call in the tree is made on this same
  // instance.
  IndentWriter cloned = IndentWriter.Promote();
  // A new builder is made on each call, so text from an earlier save is never carried into a later
  // one.
  StringBuilder sb = new StringBuilder();
  // The entire text is built before any file I/O starts, so an exception while building leaves the
  // target folder as it was.
  ToJavaScriptHelper(sb, in cloned);
  // WriteAllText with no encoding argument creates the file or overwrites an existing one, writing
  // UTF-8 without a byte-order mark. It throws if the folder does not exist, and in that case the
  // true below is never reached.
  System.IO.File.WriteAllText(filename, sb.ToString());
  return true;
  
 }
 /// <summary>
 /// Returns one fixed string-table entry. SaveToFolder joins it to the target folder as the file
 /// name, so changing that entry changes which file an export writes.
 /// </summary>
 public static String GetFileName() {
  return StringTable.LocalizedString(1990377638);
 }
 /// <summary>
 /// Top-level emitter for the file's contents. The text is everything ToJavaScriptHelper0 appends
 /// followed by everything ToJavaScriptHelper1 appends, so swapping these two calls reorders the
 /// output.
 /// </summary>
 private static void ToJavaScriptHelper(StringBuilder sb, in IndentWriter cloned) {
  ToJavaScriptHelper0(sb, in cloned);
  ToJavaScriptHelper1(sb, in cloned);
  
 }
 /// <summary>
 /// Appends the first section as one chain. It contains two OptionalNewLine(1, '{') calls near the
 /// start and ends with two CloseBlock(1, '}') calls, so the opening and closing calls stay equal
 /// in number. Keep them in step when entries are inserted or removed.
 /// </summary>
 private static void ToJavaScriptHelper0(StringBuilder sb, in IndentWriter cloned) {
  // Most entries here are preceded by ImageIndent. One entry is preceded by Indent(1) instead, and
  // a single OptionalBoolean(1, false) comes four entries later, right before the last table entry
  // of the section.
  sb.Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990377662)).Append(cloned.OptionalNewLine(1, '{')).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990377703)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990377722)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990379295)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990379313)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990379350)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990379383)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990379411)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990379435)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990379458)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990379494)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990379514)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990379039)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990379066)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990379107)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990379156)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990379186)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990379227)).Append(cloned.OptionalNewLine(1, '{')).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990378756)).Append(cloned.Indent(1)).Append(StringTable.LocalizedString(1990378783)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990378800)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990378832)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990378860)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990378878)).Append(cloned.OptionalBoolean(1, false)).Append(StringTable.LocalizedString(1990378900)).Append(cloned.CloseBlock(1, '}')).Append(cloned.CloseBlock(1, '}'));
  
 }
 /// <summary>
 /// Appends the second section and wraps the larger helpers. It appends a head chain, then all
 /// output of ToJavaScriptHelper0_1 and ToJavaScriptHelper0_2, then a tail chain. The head's
 /// OptionalNewLine(1, '{') gets its CloseBlock only in the tail, so all helper output falls
 /// between that opening call and its closing call.
 /// </summary>
 private static void ToJavaScriptHelper1(StringBuilder sb, in IndentWriter cloned) {
  // A raw newline character, appended directly rather than through the writer, is the first thing
  // placed after ToJavaScriptHelper0's final CloseBlock output. The head then ends with Indent(1),
  // an entry and OptionalBoolean(1, true), with no CloseBlock of its own.
  sb.Append('\n').Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990378912)).Append(cloned.OptionalNewLine(1, '{')).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990378953)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990378976)).Append(cloned.Indent(1)).Append(StringTable.LocalizedString(1990378559)).Append(cloned.OptionalBoolean(1, true));
  // ToJavaScriptHelper0_1 must run before ToJavaScriptHelper0_2. Both append to the same builder
  // between the head and the tail, and their order here is their order in the file.
  ToJavaScriptHelper0_1(sb, in cloned);
  ToJavaScriptHelper0_2(sb, in cloned);
  // The tail opens one more OptionalNewLine(1, '{') and ends with two CloseBlock(1, '}') calls.
  // One matches that opening and one matches the head's, so head and tail must be changed
  // together. Entry 1990378703 here is also appended in ToJavaScriptHelper0_2_1, so editing that
  // table entry changes both places.
  sb.Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990378671)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990378703)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990378715)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990378738)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990376208)).Append(cloned.OptionalNewLine(1, '{')).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990376249)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990376323)).Append(cloned.Indent(1)).Append(StringTable.LocalizedString(1990376373)).Append(cloned.OptionalBoolean(1, false)).Append(StringTable.LocalizedString(1990376444)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990375987)).Append(cloned.CloseBlock(1, '}')).Append(cloned.CloseBlock(1, '}'));
  
 }
 /// <summary>
 /// Appends a flat run of twenty-three table entries, each preceded by ImageIndent. There are no
 /// Indent, OptionalNewLine, OptionalBoolean or CloseBlock calls here, so entries can be added or
 /// removed without any call counts to balance.
 /// </summary>
 private static void ToJavaScriptHelper0_1(StringBuilder sb, in IndentWriter cloned) {
  sb.Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990376054)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990376073)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990376120)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990376164)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990375680)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990375724)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990375738)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990375760)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990375789)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990375808)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990375836)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990375848)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990375907)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990375436)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990375459)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990375491)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990375529)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990375570)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990375612)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990375646)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990377217)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990377258)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990377281));
  
 }
 /// <summary>
 /// Runs nineteen section emitters in numeric order, all appending to the shared builder. The order
 /// of these calls is the order of the sections in the file, and a new section's call goes where
 /// its text should appear. Every section starts the same way: two ImageIndent-prefixed entries,
 /// then OptionalNewLine(1, '{').
 /// </summary>
 private static void ToJavaScriptHelper0_2(StringBuilder sb, in IndentWriter cloned) {
  ToJavaScriptHelper0_2_1(sb, in cloned);
  ToJavaScriptHelper0_2_2(sb, in cloned);
  ToJavaScriptHelper0_2_3(sb, in cloned);
  ToJavaScriptHelper0_2_4(sb, in cloned);
  ToJavaScriptHelper0_2_5(sb, in cloned);
  ToJavaScriptHelper0_2_6(sb, in cloned);
  ToJavaScriptHelper0_2_7(sb, in cloned);
  ToJavaScriptHelper0_2_8(sb, in cloned);
  ToJavaScriptHelper0_2_9(sb, in cloned);
  ToJavaScriptHelper0_2_10(sb, in cloned);
  ToJavaScriptHelper0_2_11(sb, in cloned);
  ToJavaScriptHelper0_2_12(sb, in cloned);
  ToJavaScriptHelper0_2_13(sb, in cloned);
  ToJavaScriptHelper0_2_14(sb, in cloned);
  ToJavaScriptHelper0_2_15(sb, in cloned);
  ToJavaScriptHelper0_2_16(sb, in cloned);
  ToJavaScriptHelper0_2_17(sb, in cloned);
  ToJavaScriptHelper0_2_18(sb, in cloned);
  ToJavaScriptHelper0_2_19(sb, in cloned);
 }
 /// <summary>
 /// Unlike the other section emitters, this one appends four sections in four separate statements.
 /// The first, third and fourth each open with OptionalNewLine(1, '{') and end with CloseBlock(2,
 /// '}'). The second uses the four-argument OptionalNewLine overload instead and has no CloseBlock.
 /// </summary>
 private static void ToJavaScriptHelper0_2_1(StringBuilder sb, in IndentWriter cloned) {
  sb.Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990377305)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990377397)).Append(cloned.OptionalNewLine(1, '{')).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990378703)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990377447)).Append(cloned.CloseBlock(2, '}'));
  // This four-argument OptionalNewLine call takes a table entry together with both the '{' and '}'
  // characters. The same entry, 1990377049, is appended as plain text in ToJavaScriptHelper0_2_6,
  // so one table entry serves both uses.
  sb.Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990376972)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990377022)).Append(cloned.OptionalNewLine(StringTable.LocalizedString(1990377049), 2, '{', '}'));
  // This is the only place in the file that calls Indent(6) or OptionalBoolean(8, ...); every
  // other section passes 1 or 2. Here the OptionalBoolean call follows an Indent(6) group and an
  // Indent(2) group rather than a single Indent.
  sb.Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990377079)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990377136)).Append(cloned.OptionalNewLine(1, '{')).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990377183)).Append(cloned.Indent(6)).Append(StringTable.LocalizedString(1990376742)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990376789)).Append(cloned.Indent(2)).Append(StringTable.LocalizedString(1990376836)).Append(cloned.OptionalBoolean(8, true)).Append(cloned.CloseBlock(2, '}'));
  sb.Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990376859)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990376933)).Append(cloned.OptionalNewLine(1, '{')).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990376461)).Append(cloned.CloseBlock(2, '}'));
 }
 /// <summary>
 /// After the header, the body appends an entry and then five Indent(1)/entry/OptionalBoolean(1,
 /// ...) groups with the fixed flags true, false, false, false, true. The first group starts right
 /// after the entry, the second after an ImageIndent-prefixed entry, and the rest after separator
 /// entries. Five plain entries follow before CloseBlock(2, '}'). Entry 1990376700 is shared with
 /// ToJavaScriptHelper0_2_3 and 1990373992 with ToJavaScriptHelper0_2_4. Separator 1990374340
 /// recurs in sections 0_2_5, 0_2_12 and 0_2_13.
 /// </summary>
 private static void ToJavaScriptHelper0_2_2(StringBuilder sb, in IndentWriter cloned) {
  sb.Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990376487)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990376589)).Append(cloned.OptionalNewLine(1, '{')).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990376616)).Append(cloned.Indent(1)).Append(StringTable.LocalizedString(1990376700)).Append(cloned.OptionalBoolean(1, true)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990374156)).Append(cloned.Indent(1)).Append(StringTable.LocalizedString(1990374190)).Append(cloned.OptionalBoolean(1, false)).Append(StringTable.LocalizedString(1990374223)).Append(cloned.Indent(1)).Append(StringTable.LocalizedString(1990374255)).Append(cloned.OptionalBoolean(1, false)).Append(StringTable.LocalizedString(1990374273)).Append(cloned.Indent(1)).Append(StringTable.LocalizedString(1990374305)).Append(cloned.OptionalBoolean(1, false)).Append(StringTable.LocalizedString(1990374340)).Append(cloned.Indent(1)).Append(StringTable.LocalizedString(1990374344)).Append(cloned.OptionalBoolean(1, true)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990374381)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990373928)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990373992)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990374061)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990374120)).Append(cloned.CloseBlock(2, '}'));
 }
 /// <summary>
 /// Follows the same opening as ToJavaScriptHelper0_2_2 and reuses its entry 1990376700 after
 /// Indent(1), here with a single OptionalBoolean(1, true). Three plain entries follow before
 /// CloseBlock(2, '}').
 /// </summary>
 private static void ToJavaScriptHelper0_2_3(StringBuilder sb, in IndentWriter cloned) {
  sb.Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990373674)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990373776)).Append(cloned.OptionalNewLine(1, '{')).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990373809)).Append(cloned.Indent(1)).Append(StringTable.LocalizedString(1990376700)).Append(cloned.OptionalBoolean(1, true)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990373377)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990373455)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990373514)).Append(cloned.CloseBlock(2, '}'));
 }
 /// <summary>
 /// Holds two OptionalNewLine(1, '{') calls, the section's own and an inner one, and two
 /// CloseBlock(2, '}') calls. The first CloseBlock follows the inner opening's two entries, and the
 /// second ends the section after two more entries. The three entries before the inner opening each
 /// go through the four-argument OptionalNewLine overload with their own table entry, and none of
 /// them has a CloseBlock.
 /// </summary>
 private static void ToJavaScriptHelper0_2_4(StringBuilder sb, in IndentWriter cloned) {
  sb.Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990373598)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990375208)).Append(cloned.OptionalNewLine(1, '{')).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990373992)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990375243)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990375319)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990375379)).Append(cloned.OptionalNewLine(StringTable.LocalizedString(1990375410), 1, '{', '}')).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990374940)).Append(cloned.OptionalNewLine(StringTable.LocalizedString(1990374963), 1, '{', '}')).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990374992)).Append(cloned.OptionalNewLine(StringTable.LocalizedString(1990375029), 1, '{', '}')).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990375061)).Append(cloned.OptionalNewLine(1, '{')).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990375082)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990375126)).Append(cloned.CloseBlock(2, '}')).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990375149)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990374660)).Append(cloned.CloseBlock(2, '}'));
 }
 /// <summary>
 /// Two Indent(1)/entry/OptionalBoolean(1, ...) groups with flags false then true, separated by the
 /// shared entry 1990374340, are followed directly by CloseBlock(2, '}').
 /// </summary>
 private static void ToJavaScriptHelper0_2_5(StringBuilder sb, in IndentWriter cloned) {
  sb.Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990374675)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990374726)).Append(cloned.OptionalNewLine(1, '{')).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990374754)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990374844)).Append(cloned.Indent(1)).Append(StringTable.LocalizedString(1990374866)).Append(cloned.OptionalBoolean(1, false)).Append(StringTable.LocalizedString(1990374340)).Append(cloned.Indent(1)).Append(StringTable.LocalizedString(1990374889)).Append(cloned.OptionalBoolean(1, true)).Append(cloned.CloseBlock(2, '}'));
 }
 /// <summary>
 /// Three Indent(1)/entry/OptionalBoolean(1, false) groups are followed by an inner
 /// OptionalNewLine(1, '{') that CloseBlock(1, '}') closes, and then CloseBlock(2, '}') for the
 /// section's own opening. Entries 1990374464, 1990374578 and 1990372124 are shared with
 /// ToJavaScriptHelper0_2_7. Entry 1990372293 is the last table entry before the closing calls here
 /// and in sections 0_2_7, 0_2_8, 0_2_10, 0_2_11 and 0_2_12.
 /// </summary>
 private static void ToJavaScriptHelper0_2_6(StringBuilder sb, in IndentWriter cloned) {
  sb.Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990374407)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990374439)).Append(cloned.OptionalNewLine(1, '{')).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990374464)).Append(cloned.Indent(1)).Append(StringTable.LocalizedString(1990374550)).Append(cloned.OptionalBoolean(1, false)).Append(StringTable.LocalizedString(1990374578)).Append(cloned.Indent(1)).Append(StringTable.LocalizedString(1990374655)).Append(cloned.OptionalBoolean(1, false)).Append(StringTable.LocalizedString(1990372124)).Append(cloned.Indent(1)).Append(StringTable.LocalizedString(1990372185)).Append(cloned.OptionalBoolean(1, false)).Append(StringTable.LocalizedString(1990372222)).Append(cloned.OptionalNewLine(1, '{')).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990377049)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990372293)).Append(cloned.CloseBlock(1, '}')).Append(cloned.CloseBlock(2, '}'));
 }
 /// <summary>
 /// Has the same layout as ToJavaScriptHelper0_2_6, with different flag entries. After the third
 /// group and its separator, an Indent(2) group holds two entries (the second prefixed by
 /// ImageIndent) before a single OptionalBoolean(2, true), so that flag call follows two entries
 /// instead of one.
 /// </summary>
 private static void ToJavaScriptHelper0_2_7(StringBuilder sb, in IndentWriter cloned) {
  sb.Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990372313)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990372351)).Append(cloned.OptionalNewLine(1, '{')).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990374464)).Append(cloned.Indent(1)).Append(StringTable.LocalizedString(1990371870)).Append(cloned.OptionalBoolean(1, false)).Append(StringTable.LocalizedString(1990374578)).Append(cloned.Indent(1)).Append(StringTable.LocalizedString(1990371899)).Append(cloned.OptionalBoolean(1, false)).Append(StringTable.LocalizedString(1990372124)).Append(cloned.Indent(1)).Append(StringTable.LocalizedString(1990371929)).Append(cloned.OptionalBoolean(1, false)).Append(StringTable.LocalizedString(1990371967)).Append(cloned.Indent(2)).Append(StringTable.LocalizedString(1990372015)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990372075)).Append(cloned.OptionalBoolean(2, true)).Append(cloned.OptionalNewLine(1, '{')).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990371639)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990372293)).Append(cloned.CloseBlock(1, '}')).Append(cloned.CloseBlock(2, '}'));
 }
 /// <summary>
 /// A plain section with four ImageIndent-prefixed entries between its opening and CloseBlock(2,
 /// '}'). Its first two body entries, 1990371751 and 1990371796, and its last, 1990372293, also
 /// appear in ToJavaScriptHelper0_2_11, which differs only in its header entries and third body
 /// entry.
 /// </summary>
 private static void ToJavaScriptHelper0_2_8(StringBuilder sb, in IndentWriter cloned) {
  sb.Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990371672)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990371707)).Append(cloned.OptionalNewLine(1, '{')).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990371751)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990371796)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990371830)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990372293)).Append(cloned.CloseBlock(2, '}'));
 }
 /// <summary>
 /// Has six Indent(1)/entry/OptionalBoolean(1, ...) groups with flags false five times and true
 /// last. A separator entry of its own follows every group except the last, so the count is six
 /// groups and five separators.
 /// </summary>
 private static void ToJavaScriptHelper0_2_9(StringBuilder sb, in IndentWriter cloned) {
  sb.Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990371356)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990371427)).Append(cloned.OptionalNewLine(1, '{')).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990371478)).Append(cloned.Indent(1)).Append(StringTable.LocalizedString(1990371502)).Append(cloned.OptionalBoolean(1, false)).Append(StringTable.LocalizedString(1990371564)).Append(cloned.Indent(1)).Append(StringTable.LocalizedString(1990373121)).Append(cloned.OptionalBoolean(1, false)).Append(StringTable.LocalizedString(1990373184)).Append(cloned.Indent(1)).Append(StringTable.LocalizedString(1990373221)).Append(cloned.OptionalBoolean(1, false)).Append(StringTable.LocalizedString(1990373275)).Append(cloned.Indent(1)).Append(StringTable.LocalizedString(1990373304)).Append(cloned.OptionalBoolean(1, false)).Append(StringTable.LocalizedString(1990373375)).Append(cloned.Indent(1)).Append(StringTable.LocalizedString(1990372892)).Append(cloned.OptionalBoolean(1, false)).Append(StringTable.LocalizedString(1990372946)).Append(cloned.Indent(1)).Append(StringTable.LocalizedString(1990372983)).Append(cloned.OptionalBoolean(1, true)).Append(cloned.CloseBlock(2, '}'));
 }
 /// <summary>
 /// Inside the section's own opening sit two inner groups, each an OptionalNewLine(1, '{') followed
 /// by three entries and CloseBlock(2, '}'). A final CloseBlock(2, '}') ends the section after four
 /// more entries, the last being the shared 1990372293.
 /// </summary>
 private static void ToJavaScriptHelper0_2_10(StringBuilder sb, in IndentWriter cloned) {
  sb.Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990373046)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990373073)).Append(cloned.OptionalNewLine(1, '{')).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990373107)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990372636)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990372670)).Append(cloned.OptionalNewLine(1, '{')).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990372695)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990372734)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990372773)).Append(cloned.CloseBlock(2, '}')).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990372820)).Append(cloned.OptionalNewLine(1, '{')).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990372845)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990372372)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990372403)).Append(cloned.CloseBlock(2, '}')).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990372450)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990372489)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990372528)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990372293)).Append(cloned.CloseBlock(2, '}'));
 }
 /// <summary>
 /// Shares its body layout and three of its four body entries with ToJavaScriptHelper0_2_8. Only
 /// the headers and the third body entry, 1990370073, differ.
 /// </summary>
 private static void ToJavaScriptHelper0_2_11(StringBuilder sb, in IndentWriter cloned) {
  sb.Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990372568)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990372602)).Append(cloned.OptionalNewLine(1, '{')).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990371751)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990371796)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990370073)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990372293)).Append(cloned.CloseBlock(2, '}'));
 }
 /// <summary>
 /// Contains two inner groups, each opened with OptionalNewLine(1, '{') and holding two
 /// Indent(1)/OptionalBoolean pairs with flags false then true. Both groups reuse entry 1990370262
 /// before their first flag. The first group ends with CloseBlock(1, '}') and the second with
 /// CloseBlock(2, '}'), and then 1990372293 and a last CloseBlock(2, '}') follow.
 /// </summary>
 private static void ToJavaScriptHelper0_2_12(StringBuilder sb, in IndentWriter cloned) {
  sb.Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990370118)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990370158)).Append(cloned.OptionalNewLine(1, '{')).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990370189)).Append(cloned.OptionalNewLine(1, '{')).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990370213)).Append(cloned.Indent(1)).Append(StringTable.LocalizedString(1990370262)).Append(cloned.OptionalBoolean(1, false)).Append(StringTable.LocalizedString(1990374340)).Append(cloned.Indent(1)).Append(StringTable.LocalizedString(1990370283)).Append(cloned.OptionalBoolean(1, true)).Append(cloned.CloseBlock(1, '}')).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990374340)).Append(cloned.OptionalNewLine(1, '{')).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990369814)).Append(cloned.Indent(1)).Append(StringTable.LocalizedString(1990370262)).Append(cloned.OptionalBoolean(1, false)).Append(StringTable.LocalizedString(1990374340)).Append(cloned.Indent(1)).Append(StringTable.LocalizedString(1990369856)).Append(cloned.OptionalBoolean(1, true)).Append(cloned.CloseBlock(2, '}')).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990372293)).Append(cloned.CloseBlock(2, '}'));
 }
 /// <summary>
 /// Seven plain entries are followed by two inner groups. Each group is opened by
 /// OptionalNewLine(1, '{') and closed by CloseBlock(1, '}'), and the two are separated by entry
 /// 1990374340. A final CloseBlock(2, '}') ends the section.
 /// </summary>
 private static void ToJavaScriptHelper0_2_13(StringBuilder sb, in IndentWriter cloned) {
  sb.Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990369900)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990369950)).Append(cloned.OptionalNewLine(1, '{')).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990369980)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990370047)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990369594)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990369653)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990369696)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990369747)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990369288)).Append(cloned.OptionalNewLine(1, '{')).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990369328)).Append(cloned.CloseBlock(1, '}')).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990374340)).Append(cloned.OptionalNewLine(1, '{')).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990369371)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990369426)).Append(cloned.CloseBlock(1, '}')).Append(cloned.CloseBlock(2, '}'));
 }
 /// <summary>
 /// Four plain entries sit between the section's opening and its CloseBlock(2, '}'), with no flags
 /// or inner groups.
 /// </summary>
 private static void ToJavaScriptHelper0_2_14(StringBuilder sb, in IndentWriter cloned) {
  sb.Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990369520)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990371107)).Append(cloned.OptionalNewLine(1, '{')).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990371166)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990371241)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990371292)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990370823)).Append(cloned.CloseBlock(2, '}'));
 }
 /// <summary>
 /// Eighteen plain entries, with no flags or inner groups. The first six numbers are the same ones
 /// ToJavaScriptHelper0_2_16 starts its body with, so editing those table entries changes both
 /// sections.
 /// </summary>
 private static void ToJavaScriptHelper0_2_15(StringBuilder sb, in IndentWriter cloned) {
  sb.Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990370858)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990370958)).Append(cloned.OptionalNewLine(1, '{')).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990370995)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990371038)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990371065)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990370596)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990370625)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990370664)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990370697)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990370788)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990370359)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990370435)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990370486)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990370527)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990368002)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990368043)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990368094)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990368128)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990368221)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990367786)).Append(cloned.CloseBlock(2, '}'));
 }
 /// <summary>
 /// Twelve plain entries. The first six are shared with ToJavaScriptHelper0_2_15 and the last six
 /// belong to this section only.
 /// </summary>
 private static void ToJavaScriptHelper0_2_16(StringBuilder sb, in IndentWriter cloned) {
  sb.Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990367872)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990367963)).Append(cloned.OptionalNewLine(1, '{')).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990370995)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990371038)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990371065)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990370596)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990370625)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990370664)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990367503)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990367548)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990367591)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990367636)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990367679)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990367724)).Append(cloned.CloseBlock(2, '}'));
 }
 /// <summary>
 /// Eight plain entries between the opening and CloseBlock(2, '}'), with no flags or inner groups.
 /// </summary>
 private static void ToJavaScriptHelper0_2_17(StringBuilder sb, in IndentWriter cloned) {
  sb.Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990367255)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990367334)).Append(cloned.OptionalNewLine(1, '{')).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990367371)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990367401)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990367433)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990367474)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990369054)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990369106)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990369158)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990369199)).Append(cloned.CloseBlock(2, '}'));
 }
 /// <summary>
 /// Four plain entries between the opening and CloseBlock(2, '}').
 /// </summary>
 private static void ToJavaScriptHelper0_2_18(StringBuilder sb, in IndentWriter cloned) {
  sb.Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990369245)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990369258)).Append(cloned.OptionalNewLine(1, '{')).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990368776)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990368834)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990368877)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990368929)).Append(cloned.CloseBlock(2, '}'));
 }
 /// <summary>
 /// The last section ToJavaScriptHelper0_2 emits: four plain entries and CloseBlock(2, '}').
 /// ToJavaScriptHelper1 appends its tail directly after this output.
 /// </summary>
 private static void ToJavaScriptHelper0_2_19(StringBuilder sb, in IndentWriter cloned) {
  sb.Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990369005)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990368536)).Append(cloned.OptionalNewLine(1, '{')).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990368572)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990368616)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990368677)).Append(cloned.ImageIndent()).Append(StringTable.LocalizedString(1990368727)).Append(cloned.CloseBlock(2, '}'));
 }
}
