/*
 * Holds a message as named string fields that can be built in code, or parsed from and serialized
 * to text made of NAME|value pairs separated by the 0x1F character. The kind is kept apart from
 * the fields and is written first under MSG_TYPE. Fields live in a SortedDictionary keyed by the
 * enum, so serialization follows declaration order whatever the insertion order. Bad names or
 * kinds in parsed text do not throw; they clear the valid flag that IsValid reports.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

internal sealed class ProtocolMessage
{
    // Serialized form looks like: MSG_TYPE|REQUEST\x1fPID|999\x1fURL|www.google.com
    internal enum MessageKind
    {
        REQUEST,
        RESPONSE,
        PROGRESS,
        /// <summary>
        /// ParseKind returns this for an unknown kind, and the parsing constructor then marks the
        /// message invalid.
        /// </summary>
        INVALID_FIELD
    }

    // These are the keys we use in the dictionary.
    internal enum MessageField
    {
        MSG_TYPE,
        GUID,
        PID,
        THREAD_ID,
        URL,
        TIMEOUT,
        REPAINT_DELAY,
        REPAINT_TIMEOUT,
        DISABLE_BACKGROUND,
        USE_JAVASCRIPT,
        ON_LOAD_SCRIPT,
        BASE_URI,
        CSS_MEDIA,
        GENERATE_TAGGED,
        GENERATE_OUTLINE,
        ADD_FORMS,
        ADD_TAGS,
        ADD_IDS,
        ADD_NAMES,
        BROWSER_WIDTH,
        INITIAL_WIDTH,
        PAGE_WIDTH,
        PAGE_HEIGHT,
        ASPECT_RATIO,
        MARGIN_TOP,
        MARGIN_RIGHT,
        MARGIN_BOTTOM,
        MARGIN_LEFT,
        HEADER_TEMPLATE,
        FOOTER_TEMPLATE,
        LANDSCAPE,
        PREFER_CSS_PAGE_SIZE,
        DISABLE_WEB_SECURITY,
        IGNORE_CERT_ERRORS,
        CHROME_PREFS_JSON,
        ACCESS_RULES,
        ATTACH_DEBUGGER,
        WAIT_FOR_DEBUGGER,
        ERROR,
        PDF_PATH,
        ACTUAL_URL,
        SCRIPT_RETVAL,
        HTTP_STATUS,
        PAGE_VIEW_TIMEOUT,
        MAIN_FRAME_TIMEOUT,
        JAVASCRIPT_TIMEOUT,
        SCRIPT_SLEEP,
        JAVASCRIPT_RETURN_TIMEOUT,
        EXCLUDE_BACKGROUNDS,
        IGNORE_FRAMES,
        VALIDATED,
        VIEW_ID,
        EPUB_SPREAD_TYPE,
        EPUB_PAGE_SECTION,
        WIDOW,
        ORPHAN,
        OVERFLOW_BOUND,
        DRIVER,
        PAGE_VIEW_PROCESSES,
        /// <summary>
        /// Unknown field names map here; their values are still stored under this key, but the
        /// message is marked invalid.
        /// </summary>
        INVALID_FIELD
    };

    public readonly MessageKind Kind;
    private bool valid;

    private SortedDictionary<MessageField, string> fields;

    /// <summary>
    /// A new message is a request stamped with a fresh GUID and the current process and managed
    /// thread ids.
    /// </summary>
    public ProtocolMessage()
    {
        fields = new SortedDictionary<MessageField, string>();

        Kind = MessageKind.REQUEST;

        fields[MessageField.GUID] = Guid.NewGuid().ToString();
        fields[MessageField.PID] = Process.GetCurrentProcess().Id.ToString();
        fields[MessageField.THREAD_ID] = Thread.CurrentThread.ManagedThreadId.ToString();

        SetValid(true);
    }

    /// <summary>
    /// Kind keeps its default, REQUEST, when the text has no MSG_TYPE part, and a repeated field
    /// keeps its last value.
    /// </summary>
    public ProtocolMessage(string text)
    {
        fields = new SortedDictionary<MessageField, string>();

        SetValid(true);

        // Empty text gives a single empty part with no '|', so the message comes out invalid.
        string[] parts = text.Split('\x1f');

        int separator;
        MessageField field;

        foreach (string part in parts)
        {
            // Only the first '|' splits a part, so 'URL|a|b' stores URL as 'a|b'.
            separator = part.IndexOf('|');

            field = MessageField.INVALID_FIELD;

            if ((separator != -1) && (separator < part.Length))
            {
                // Names are upper-cased before parsing, so 'url|x' maps to URL, while the kind
                // value is parsed as given and is case-sensitive.
                field = ParseField(part.Substring(0, separator).ToUpper());

                if (field == MessageField.MSG_TYPE)
                {
                    Kind = ParseKind(part.Substring(separator + 1));
                }
                else
                {
                    fields[field] = part.Substring(separator + 1);
                }
            }

            // Validity is only ever cleared here, so one bad part, or an invalid kind set by any
            // part so far, makes the whole message invalid.
            if ((Kind == MessageKind.INVALID_FIELD) || (field == MessageField.INVALID_FIELD))
            {
                SetValid(false);
            }
        }
    }

    // Converts a field name into one of our enum values.
    private static MessageField ParseField(string name)
    {
        // Enum.TryParse also accepts numbers, so '3' yields THREAD_ID, while '999' parses but
        // fails the IsDefined check.
        MessageField result;

        // A failed parse or a numeric name outside the enum yields INVALID_FIELD.
        if (!Enum.TryParse(name, out result) || !Enum.IsDefined(typeof(MessageField), result))
        {
            result = MessageField.INVALID_FIELD;
        }

        return result;
    }

    // Converts a message kind name into one of our enum values.
    private static MessageKind ParseKind(string name)
    {
        MessageKind result;

        // An unknown or wrongly cased kind such as 'request' becomes INVALID_FIELD.
        if (!Enum.TryParse(name, out result) || !Enum.IsDefined(typeof(MessageKind), result))
        {
            result = MessageKind.INVALID_FIELD;
        }

        return result;
    }

    // Generates and returns a string containing all the values from the dictionary,
    // in the statically defined order (see above enum).
    public string Serialize()
    {
        StringBuilder builder = new StringBuilder();

        // MSG_TYPE is never stored in the dictionary, so it appears exactly once and first; a
        // REQUEST holding only GUID g and URL x gives MSG_TYPE|REQUEST, GUID|g and URL|x joined by
        // 0x1F.
        builder.Append(MessageField.MSG_TYPE.ToString()).Append('|').Append(Kind.ToString());

        // Iterate the dictionary in sort order (defined order), painting
        // the result into a single string.
        foreach (var entry in fields)
        {
            // Values are appended exactly as stored, with no escaping of '|' or 0x1F.
            builder.Append('\x1f');
            builder.Append(entry.Key.ToString()).Append('|').Append(entry.Value);
        }

        return builder.ToString();
    }

    public string GetField(MessageField field)
    {
        // An absent field and a field stored as empty both return an empty string.
        string value = string.Empty;

        if (fields.ContainsKey(field))
        {
            value = fields[field];
        }

        return value;
    }

    public void SetField(bool keepEmpty, MessageField field, string value)
    {
        // With keepEmpty, null is stored as an empty value so the field still serializes; without
        // it, null or empty removes the field, so Serialize omits it while GetField still returns
        // empty.
        if (keepEmpty)
        {
            if (value == null)
            {
                value = string.Empty;
            }
        }
        else
        {
            if (string.IsNullOrEmpty(value))
            {
                fields.Remove(field);

                return;
            }
        }

        fields[field] = value;
    }

    public bool IsValid()
    {
        return valid;
    }

    private void SetValid(bool value)
    {
        valid = value;
    }
}
