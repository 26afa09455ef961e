/*
 * Exception that SshClient.RunCommand throws when its shell is not connected; each of the four
 * constructors only forwards to the matching Exception constructor, including the serialization
 * one.
 */
using System;
using System.Runtime.Serialization;

namespace File_Query_Unix_Launcher.Model {
    public class NotConnectedException : Exception {
        public NotConnectedException()
            : base() {
        }

        public NotConnectedException(string message)
            : base(message) {
        }

        public NotConnectedException(string message, Exception inner)
            : base(message, inner) {
        }

        protected NotConnectedException(SerializationInfo info, StreamingContext context)
            : base(info, context) {
        }
    }
}
