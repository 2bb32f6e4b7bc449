/*
 * Runs a live spoken conversation. Connecting opens a session, applies the caller's options, then
 * reads server updates until cancellation, an error, or the finish tool name ends the loop. When
 * the session starts, microphone audio streams in on a background task. Incoming audio deltas are
 * queued to the speaker, and transcripts and errors surface as events. The session, token source
 * and speaker output are shared fields: Disconnect cancels the loop and drops the session, and
 * SendPrompt acts only while a session exists.
 */
using ValteTor.Core;
using OpenAI;
using OpenAI.RealtimeConversation;
using System;
using System.ClientModel;
using System.Collections.Generic;
using System.Threading.Tasks;
using static System.Environment;

#pragma warning disable OPENAI002

namespace ValteTor.Service.OpenAI
{
    public sealed class OpenAIRealtimeConnector : IDisposable
    {
        private SpeakerOutput _speakerOutput;
        private readonly RealtimeConversationClient _client;
        private RealtimeConversationSession _session;
        private System.Threading.CancellationTokenSource _cts;
        private bool _isDisposed;
        public event EventHandler<string> OnSystemMessage;
        public event EventHandler<string> OnConnected;
        public event EventHandler<string> OnTranscriptionStarted;
        public event EventHandler<string> OnTranscriptionFinished;
        public event EventHandler<string> OnOutputTranscriptionDeltaUpdate;
        public event EventHandler<string> OnOutputTranscriptionFinished;

        public OpenAIRealtimeConnector(string apiKey)
        {
            var openAiClient = new OpenAIClient(new ApiKeyCredential(apiKey));
            // The lightweight setting is read once here, so switching it affects only connectors
            // created later.
            var model = (Setting.Instance.AIService.IsUseLightweightModel) ? "gpt-4o-mini-realtime-preview" : "gpt-4o-realtime-preview-2024-12-17";
            _client = openAiClient.GetRealtimeConversationClient(model);
        }

        /// <summary>
        /// The await returns only after the update loop in ConnectInternalAsync ends, so a caller
        /// awaiting this waits for the whole conversation.
        /// </summary>
        public async Task ConnectAsync(ConversationSessionOptions options)
        {
            // A fresh token source per connection is observed by the update loop, the microphone
            // sender and SendPrompt's response request.
            _cts = new System.Threading.CancellationTokenSource();
            await ConnectInternalAsync(options, _cts.Token);
            _speakerOutput = new SpeakerOutput();
        }

        /// <summary>
        /// Cancelling first stops the update loop and microphone sending before the session is
        /// disposed. Clearing playback drops queued reply audio. The null checks let this run
        /// before any connection or more than once.
        /// </summary>
        public void Disconnect()
        {
            _cts?.Cancel();
            _session?.Dispose();
            _session = null;

            _speakerOutput?.ClearPlayback();
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            // The flag makes a second Dispose call do nothing.
            if (!_isDisposed)
            {
                if (disposing)
                {
                    Disconnect();
                    _cts?.Dispose();
                }
                _isDisposed = true;
            }
        }

        /// <summary>
        /// Every exception, cancellation included, is caught and reported through OnSystemMessage
        /// instead of reaching ConnectAsync.
        /// </summary>
        async Task ConnectInternalAsync(ConversationSessionOptions options, System.Threading.CancellationToken cts)
        {
            try
            {
                this._session = await this._client.StartConversationSessionAsync(cts);

                if (this._session != null)
                {
                    ConversationFunctionTool finishConversationTool = new()
                    {
                        Name = "user_wants_to_finish_conversation",
                        Description = "Invoked when the user says goodbye, expresses being finished, or otherwise seems to want to stop the interaction.",
                        Parameters = BinaryData.FromString("{}")
                    };

                    await _session.ConfigureSessionAsync(options, cts);

                    // The speaker output must exist before updates arrive, because the
                    // speech-started and delta branches below use it without a null check.
                    _speakerOutput = new SpeakerOutput();
                   
                    await foreach (ConversationUpdate update in _session.ReceiveUpdatesAsync(cts))
                    {
                        // Checked on each update, so a Disconnect between updates stops processing
                        // at the next one.
                        if (cts.IsCancellationRequested)
                        {
                            break;
                        }
                        if (update is ConversationSessionStartedUpdate)
                        {
                            // The task is not awaited, so the loop keeps reading updates while
                            // audio is sent. The microphone stream is disposed when
                            // SendInputAudioAsync returns.
                            _ = Task.Run(async () =>
                            {
                                using MicrophoneAudioStream microphoneInput = MicrophoneAudioStream.Start();
                                OnConnected?.Invoke(this, string.Empty);
                                await _session.SendInputAudioAsync(microphoneInput, cts);
                                return;
                            });
                        }
                        else if (update is ConversationInputSpeechStartedUpdate)
                        {
                            OnTranscriptionStarted?.Invoke(this, string.Empty);

                            // Clearing playback when the user starts speaking lets them cut off
                            // the assistant's reply.
                            _speakerOutput.ClearPlayback();
                        }
                        else if (update is ConversationInputTranscriptionFinishedUpdate completedUpdate)
                        {
                            OnTranscriptionFinished?.Invoke(this, completedUpdate.Transcript);

                        }
                        else if (update is ConversationItemStreamingPartDeltaUpdate deltaUpdate)
                        {
                            // Audio can optionally be processed with a delta update containing binary audio data
                            BinaryData deltaAudio = deltaUpdate.AudioBytes;
                            // Deltas can carry no audio, so only non-null bytes are queued.
                            if (deltaAudio != null)
                            {
                                _speakerOutput.EnqueueForPlayback(deltaAudio);
                            }

                        }
                        else if (update is ConversationItemStreamingPartFinishedUpdate itemDone)
                        {
                            // Raised once per finished content part with that part's full audio
                            // transcript, not with incremental pieces.
                            OnOutputTranscriptionDeltaUpdate?.Invoke(this, itemDone.AudioTranscript);
                        }
                        else if (update is ConversationItemStreamingTextFinishedUpdate textDone)
                        {
                            OnOutputTranscriptionFinished?.Invoke(this, textDone.Text);
                        }
                        else if (update is ConversationItemStreamingFinishedUpdate itemFinishedUpdate
                                && itemFinishedUpdate.FunctionName == finishConversationTool.Name)
                        {
                            // Returning stops reading updates. The session stays open until
                            // Disconnect disposes it.
                            OnSystemMessage?.Invoke(this, $"<<< Finish tool invoked -- ending conversation!");
                            return;
                        }
                        else if (update is ConversationErrorUpdate errorUpdate)
                        {
                            // The raw payload is appended to the message, and the loop then ends.
                            OnSystemMessage?.Invoke(this, $" <<< Error: {errorUpdate.Message}{Environment.NewLine}{errorUpdate.GetRawContent()}");
                            return;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                OnSystemMessage?.Invoke(this, " <<< Error: " + ex.Message);
            }
        }

        /// <summary>
        /// Adds the prompt as a user message and requests a reply, and does nothing while no
        /// session exists. It reads _cts, so ConnectAsync must have run first. As in
        /// ConnectInternalAsync, an exception is reported through OnSystemMessage.
        /// </summary>
        public async void SendPrompt(string prompt)
        {
           
            if (_session != null)
            {
                // The string converts implicitly to a text content part.
                var userInputItem = ConversationItem.CreateUserMessage(
                    new List<ConversationContentPart>
                    {
                        prompt
                    });

                try
                {
                    await _session.AddItemAsync(userInputItem);
                    // Adding the item alone does not make the model reply. This call requests the
                    // reply, which then arrives through the update loop.
                    await _session.StartResponseAsync(_cts.Token);
                }
                catch (Exception ex)
                {
                    OnSystemMessage?.Invoke(this, " <<< Error: " + ex.Message);
                }
            }
        }
    }
}
