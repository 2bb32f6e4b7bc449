/*
 * Splits transcribed text into sentences with the model, one chunk at a time. LongSttHandler cuts
 * the words into a chunk to send and a remainder, InstructionWorker.SegmentSentenceAsync segments
 * the chunk, and the result is joined and stored in SegmentedSentenceTexts.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ValteTor.Service;

namespace ValteTor.Core.Worker;

public class SentenceCopilot(InstructionWorker instructionWorker)
{
    private readonly InstructionWorker _instructionWorker = instructionWorker;
    private readonly LongSttHandler _longSttHandler = new ();
    public List<string> SegmentedSentenceTexts { get; } = new ();

    public async Task SegmentSentenceAsync(string text)
    {
        var words = _longSttHandler.SplitToWords(text);
        var (handlingText, remainPart) = _longSttHandler.Split(words);
        await InternalSegmentSentenceAsync(handlingText, remainPart);
    }

    private async Task InternalSegmentSentenceAsync(string handlingText, List<string> remainPart)
    {
        var sentences = new List<string>();
        if (!string.IsNullOrEmpty(handlingText))
        {
            var segmentedText = await RunSegmentSentenceAsync(handlingText);
            if (!string.IsNullOrEmpty(segmentedText))
            {
                sentences = LongTextHandler.SplitToSentence(segmentedText);
                // While words remain, the chunk's last sentence is taken back and merged into the
                // remainder, and the next chunk is cut from that. For example, sentences S1, S2
                // and S3 with remainder R leave S1 and S2 to this call, and the next chunk starts
                // from S3 merged with R.
                if (remainPart.Count > 0)
                {
                    var newHandling = sentences.Last();
                    sentences.RemoveAt(sentences.Count - 1);
                    remainPart = _longSttHandler.BuildRemainPart(newHandling, remainPart);
                    var (newText, newRemain) = _longSttHandler.Split(remainPart);
                    handlingText = newText;
                    remainPart = newRemain;
                    await InternalSegmentSentenceAsync(handlingText, remainPart);
                }
            }
        }

        // This runs after the recursion returns, so inner chunks insert first and each outer chunk
        // lands before them, which keeps text order within one call. A later SegmentSentenceAsync
        // call puts its chunks ahead of earlier ones.
        SegmentedSentenceTexts.Insert(0, _longSttHandler.ToString(sentences));
    }

    private async Task<string> RunSegmentSentenceAsync(string handlingText)
    {
        var serviceSetting = ProvideServiceSetting();

        var request = new SegmentSentenceRequest(new Pipeline(), serviceSetting,
            new ChatHistory(), handlingText);
        var chatHistory = await _instructionWorker.SegmentSentenceAsync(request);
        return chatHistory.LastContent.Content;
    }

    private static LlmServiceSetting ProvideServiceSetting()
    {
        var vendor = Setting.Instance.AIService.Vendor;
        var isUsePreviewModel = Setting.Instance.AIService.IsUsePreviewModel;
        var isUseLightweightModel = Setting.Instance.AIService.IsUseLightweightModel;
        return ServiceSettingProvider.ProvideServiceSetting(vendor, isUsePreviewModel, isUseLightweightModel);
    }
}
