/*
 * Checks what the push payload reader extracts from sample JSON, and drives the Json reader
 * directly through escapes, arrays, nested objects, numbers and malformed text.
 */
using System;
using System.Collections.Generic;
using Xunit;
using ZalreLia.Utilities;

namespace ZalreLia.Tests
{
    public class PushNotificationDataTests
    {
        [Fact]
        public void ReadsDataAndClickedFlagFromPayload()
        {
            // The id and nested meta keys must be ignored, and the escaped quotes inside pushData
            // must come back decoded.
            var push = new PushNotificationData("{\"id\": 7, \"meta\": {\"tags\": [1, 2]}, \"pushData\": \"say \\\"hi\\\"\", \"pushClicked\": true}");

            Assert.Equal("say \"hi\"", push.DataForDeveloper);
            Assert.True(push.IsPusgMsgClicked);
        }

        /// <summary>
        /// The last case is valid JSON without the pushData and pushClicked keys, so it must leave
        /// the same defaults as no payload.
        /// </summary>
        [Theory]
        [InlineData(null)]
        [InlineData("")]
        [InlineData("{\"isOpenedFromPush\": true}")]
        public void EmptyPayloadOrMissingKeysKeepDefaults(string payload)
        {
            var push = new PushNotificationData(payload);

            Assert.Null(push.DataForDeveloper);
            Assert.False(push.IsPusgMsgClicked);
        }

        [Fact]
        public void DeserializeReadsEscapesArraysNestedObjectsAndNumbers()
        {
            var root = (Dictionary<string, object>)Json.Deserialize(
                " { \"s\" : \"\\\" \\\\ \\/ \\b \\f \\n \\r \\t \\u00e9\", \"a\": [ -12, 2.5, 1e3, false, null, {\"k\": []} ] } ");

            Assert.Equal("\" \\ / \b \f \n \r \t \u00e9", root["s"]);
            var array = (List<object>)root["a"];
            // The expected values are boxed and compared by type as well, so -12 must be the long
            // -12L, and 1e3 the double 1000.0, because the 'e' bars the long path.
            Assert.Equal(new object[] { -12L, 2.5, 1000.0, false, null }, array.GetRange(0, 5));
            Assert.Empty((List<object>)((Dictionary<string, object>)array[5])["k"]);
        }

        [Theory]
        [InlineData("{\"a\" 1}")]
        [InlineData("{\"a\": 1")]
        [InlineData("[1,]")]
        [InlineData("\"\\q\"")]
        [InlineData("{} x")]
        public void DeserializeRejectsTextThatIsNotJson(string json)
        {
            Assert.Throws<FormatException>(() => Json.Deserialize(json));
        }
    }
}
