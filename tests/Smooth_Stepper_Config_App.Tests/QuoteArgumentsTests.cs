/*
 * Checks that Quote quotes each argument and joins them with spaces, escaping quotes and doubling
 * backslashes, so a\"b becomes "a\\\"b"; no arguments give "", and a non-string throws.
 */
using System;
using System.Collections;
using Xunit;

public class QuoteArgumentsTests
{
    [Fact]
    public void Quote_JoinsQuotedArgumentsAndEscapesBackslashesAndQuotes()
    {
        var args = new ArrayList { "plain", "with space", "a\\\"b", "end\\\\" };

        Assert.Equal("\"plain\" \"with space\" \"a\\\\\\\"b\" \"end\\\\\\\\\"", QuoteArguments.Quote(args));
        Assert.Equal("", QuoteArguments.Quote(new ArrayList()));
        Assert.Throws<InvalidCastException>(() => QuoteArguments.Quote(new ArrayList { "a", 1 }));
    }
}
