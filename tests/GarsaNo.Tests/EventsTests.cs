/*
 * Drives a small subclass of AProgressEmitter, with a string payload and IOException as its error
 * type, and checks what subscribers receive from progress updates, normal completion and failed
 * completion. It also checks the text form of ProgressEventArgs.
 */
using System;
using System.Collections.Generic;
using System.IO;

using GarsaNo.Events;
using GarsaNo.Events.Abstracts;
using GarsaNo.Events.Enums;
using GarsaNo.Events.Interfaces;

using Xunit;

namespace GarsaNo.Tests
{
    public class EventsTests
    {
        #region Caller types

        /// <summary>
        /// Load reports i/Parts for each part and then completes with a text payload; Fail
        /// completes with no payload and the Exception event type.
        /// </summary>
        private sealed class Loader : AProgressEmitter<string, IOException>
        {
            public void Load(int Parts)
            {
                for (int i = 1; i <= Parts; i++)
                {
                    InvokeOnProgressUpdated(i / (float)Parts);
                }
                InvokeOnProgressComplete("loaded " + Parts);
            }

            public void Fail(IOException Exception) => InvokeOnProgressComplete(null, EventType.Exception, Exception);
        }

        #endregion

        [Fact]
        public void ProgressEmitterReportsProgressAndCompletion()
        {
            var Loader = new Loader();
            var Updates = new List<IProgressEventArgs<IOException>>();
            var Completions = new List<IProgressCompletedEventArgs<string, IOException>>();
            Loader.OnProgressUpdated += (Sender, Args) => Updates.Add(Args);
            Loader.OnProgressComplete += (Sender, Args) => Completions.Add(Args);

            Loader.Load(3);
            // One third and two thirds arrive as 0.3333f and 0.6667f, so progress is rounded to
            // four decimals before subscribers see it, since exact float equality is required.
            Assert.Equal(new[] { 0.3333f, 0.6667f, 1f }, Updates.ConvertAll(Each => Each.Progress));
            Assert.All(Updates, Each => Assert.Equal(EventType.Notification, Each.Type));
            Assert.Equal("loaded 3", Completions[0].Payload);

            var Failure = new IOException("disk");
            Loader.Fail(Failure);
            Assert.Equal(EventType.Exception, Completions[1].Type);
            Assert.Same(Failure, Completions[1].Exception);

            // Progress 0.5 prints as 50, a percentage, and a missing exception prints as "null".
            string Text = new ProgressEventArgs<IOException>(0.5f).ToString();
            Assert.StartsWith("{ Progress: 50", Text);
            Assert.EndsWith("Exception: null }", Text);
        }
    }
}
