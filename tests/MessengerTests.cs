/*
 * Checks the Messenger event classes against listener components on InputFields. An int broadcast
 * reaches its listener, listeners and broadcasts of another signature throw, and a destroyed
 * object's listener no longer counts. The constructor starts MainMenu, and xUnit builds a new
 * instance for each test.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class MessengerTests : Session
    {
        public MessengerTests() => Start("MainMenu");

        [Fact]
        public void BroadcastReachesTheListenersFieldAndOtherSignaturesAreRefused()
        {
            var field = new GameObject("ShipsLevel1Born");
            field.AddComponent<InputField>();
            field.AddComponent<SetShipBornListener1>();

            Messenger<int>.Broadcast("SHIPBORN1", 7);
            Assert.Equal("7", field.GetComponent<InputField>().text);

            // The event already has an int listener, so a no-argument listener and a no-argument
            // broadcast are both refused.
            var refused = Assert.ThrowsAny<Exception>(() => Messenger.AddListener("SHIPBORN1", () => { }));
            Assert.Equal("ListenerException", refused.GetType().Name);
            var wrongBroadcast = Assert.ThrowsAny<Exception>(() => Messenger.Broadcast("SHIPBORN1"));
            Assert.Equal("BroadcastException", wrongBroadcast.GetType().Name);
        }

        [Fact]
        public void ListenersLeaveWithTheirObjectAndOnlyRequiredBroadcastsNeedOne()
        {
            var field = new GameObject("ShipsLevel2Total");
            field.AddComponent<InputField>();
            field.AddComponent<SetShipTotalListener2>();
            UnityEngine.Object.Destroy(field);
            // Destroy takes effect at the end of a frame, so the wait lets the listener leave
            // before the broadcasts.
            P.Run("wait 0.02");

            Messenger<int>.Broadcast("SHIPTOTAL2", 3);
            // With no listener left, a plain broadcast passes, a REQUIRE_LISTENER broadcast
            // throws, and removing a delegate never added throws.
            var required = Assert.ThrowsAny<Exception>(() => Messenger<int>.Broadcast("SHIPTOTAL2", 3, MessengerMode.REQUIRE_LISTENER));
            Assert.Equal("BroadcastException", required.GetType().Name);
            Assert.ThrowsAny<Exception>(() => Messenger<int>.RemoveListener("SHIPTOTAL2", a => { }));
        }
    }
}
