/*
 * Builds one command line from a list of strings, quoting each item and separating items with one
 * space. Backslashes are doubled only where they come before an embedded quote or the closing
 * quote, and each embedded quote gets a backslash.
 */
using System.Collections;
using System.Text;

public class QuoteArguments {
    public static string Quote(IList args) {
        StringBuilder result = new StringBuilder();
        int backslashes;

        foreach (string s in args) {
            backslashes = 0;

            if (result.Length > 0) {
                result.Append(" ");
            }

            result.Append('"');

            foreach (char c in s) {
                switch (c) {
                    case '\\':
                        backslashes++;
                        break;
                    case '"':
                        // Doubles the run and adds one more for the quote itself, so a\"b yields
                        // a\\\"b.
                        result.Append(new string('\\', backslashes*2));
                        backslashes = 0;
                        result.Append("\\\"");
                        break;
                    default:
                        if (backslashes > 0) {
                            result.Append(new string('\\', backslashes));
                            backslashes = 0;
                        }
                        result.Append(c);
                        break;
                }
            }

            if (backslashes > 0) {
                result.Append(new string('\\', backslashes));
            }
            // With the append above, n trailing backslashes become 2n, so the closing quote is not
            // escaped: C:\dir\ becomes "C:\dir\\".
            result.Append(new string('\\', backslashes));

            result.Append('"');
        }

        return result.ToString();
    }
}
