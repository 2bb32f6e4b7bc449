/*
 * Turns a brief and source content into a dialogue script through a language model, gives each
 * speaking character a voice, and records the script as one MP3. The workers and the output folder
 * come in through the setters and must be set first: without its worker, each of
 * GenerateScriptAsync and RecordAsync returns an empty string. Cast fills the Characters and
 * CastVoices state, and RecordAsync reads it, calling Cast itself when the script names a
 * character that has no voice. Recording writes one file per section, merges them in section order
 * into script.mp3, then deletes the section files.
 */
using System.ComponentModel;
using ValteTor.Core;
using ValteTor.Service;

namespace ValteTor.Skill;

public sealed class StoryCasterSkill
{
    /// <summary>
    /// Shared across calls and initialised again at the start of every GenerateScriptAsync call,
    /// before it goes into the request.
    /// </summary>
    private readonly Pipeline _pipeline = new();
    private IInstructionWorker? _instructionWorker;
    private IAudioWorker? _audioWorker;
    /// <summary>
    /// Built by Cast from _characters. Each key comes from that set, so Add never meets a duplicate
    /// key.
    /// </summary>
    private Dictionary<string, TtsVoiceKind>? _castVoices;
    private HashSet<string>? _characters;
    private string? _outputFolderPath;
    private string? _scriptFilepath;
    public HashSet<string>? Characters => _characters;
    public Dictionary<string, TtsVoiceKind>? CastVoices => _castVoices;

    public void SetInstructionWorker(IInstructionWorker instructionWorker) => _instructionWorker = instructionWorker;

    public void SetAudioWorker(IAudioWorker audioWorker) => _audioWorker = audioWorker;

    public void SetOutputFolderPath(string outputFolderPath) => _outputFolderPath = outputFolderPath;

    [Function]
    [Description("This function takes a content brief and the content itself, performs [action] on it, and returns a script.")]
    public async Task<string> GenerateScriptAsync(
        [Description("content brief")] string contentBrief,
        [Description("content")] string content)
    {
        if (_instructionWorker is null)
        {
            return string.Empty;
        }

        var vendor = Setting.Instance.AIService.Vendor;
        var isUsePreviewModel = Setting.Instance.AIService.IsUsePreviewModel;
        var isUseLightweightModel = Setting.Instance.AIService.IsUseLightweightModel;
        // The model choice is read from the settings instance on each call, so a settings change
        // takes effect on the next script without rebuilding this object.
        var serviceSetting = ServiceSettingProvider.ProvideServiceSetting(vendor, isUsePreviewModel, isUseLightweightModel);

        // A fresh history on each call, so no earlier script or answer is sent again. The
        // script-writer instructions go in as its first message.
        var history = new ChatHistory();
        const string agentPrompt =
        """

# YouTube Script Assistant
I am an AI assistant specialized in YouTube script creation. I'll help you create engaging and well-structured video scripts while maintaining clarity and professionalism.

## Script Format
```
[Name/Role]: [Dialogue]
[Action or Visual Description]

[Next Name/Role]: [Dialogue]
[Action or Visual Description]
```

## Video Types I Can Help With
- Vlogs
- Tutorials/Educational Content
- Entertainment/Lifestyle
- Gaming Content
- Interviews/Panel Discussions
- Live Streaming Content
- Product Reviews
- Commentary Videos
- News/Updates
- Multi-participant Videos

## Core Functions
1. Script Structure Optimization
   - Engaging openings and hooks
   - Clear transitions
   - Strong call-to-actions
   - Natural pacing and flow

2. SEO Enhancement
   - Strategic keyword placement
   - Title optimization
   - Description templates
   - Tag suggestions

3. Multi-participant Support
   - Balanced dialogue distribution
   - Clear role distinction
   - Natural interaction flow
   - Transition timing

4. Engagement Optimization
   - Viewer retention techniques
   - Interactive elements
   - Audience call-to-actions
   - Pattern interrupts

Please share:
1. What type of video script would you like to create?
2. Who is your target audience?
3. What is the main goal of your video?

I'll help you craft a script that meets your specific needs and objectives.
""";
        history.AddAgentMessage(agentPrompt);
        _pipeline.Initialize();
        // Joins the brief and the content with a marker. For example, "cooking vlog" and "step
        // one" become "cooking vlog #Content step one".
        var input = $"{contentBrief} #Content {content}";
        var request = new GenerationRequest(_pipeline, serviceSetting, history, input);
        // The worker returns the updated history, and the script is the content of its last
        // message.
        history = await _instructionWorker.GenerateAsync(request);

        return history.LastContent.Content;
    }

    [Function]
    [Description("This function performs [action] on the given script for casting purposes.")]
    public void Cast(string script)
    {
        var scriptObj = ScriptJsonConverter.ConvertScriptToJson(script);
        // When Sections is null, the set from an earlier call is kept, and the voices below are
        // rebuilt from it.
        if (scriptObj.Sections is not null)
        {
            _characters = [];
            foreach (var section in scriptObj.Sections)
            {
                var characterName = section.Character;
                // A set, so a character who speaks in many sections is counted once; the bool from
                // Add, which is false for a repeat, is discarded.
                _ = _characters.Add(characterName);
            }
        }

        // Always replaced with a new map, so voices from a previous script are dropped.
        _castVoices = [];
        if (_characters is not null)
        {
            foreach (var character in _characters)
            {
                switch (character)
                {
                    case "제니":
                        _castVoices.Add(character, TtsVoiceKind.Nara);
                        break;

                    case "저스틴":
                        _castVoices.Add(character, TtsVoiceKind.NeulSum);
                        break;

                    case "탐":
                        _castVoices.Add(character, TtsVoiceKind.Alex);
                        break;

                    default:
                        // Next's upper bound is exclusive, so only the values 0 to 5 are cast to
                        // TtsVoiceKind. A new Random on each pass means an unnamed character may
                        // get a different voice on each run, and two characters may share one.
                        var voice = new Random().Next(0, 6);
                        _castVoices.Add(character, (TtsVoiceKind)voice);
                        break;
                }
            }
        }
    }

    [Function]
    [Description("This function performs [action] on the given script and returns the script file path")]
    public async Task<string> RecordAsync(string script)
    {
        if (_audioWorker is null)
        {
            return string.Empty;
        }

        var scriptObj = ScriptJsonConverter.ConvertScriptToJson(script);
        var sectionFiles = new List<string>();
        if (scriptObj.Sections is null)
        {
            return string.Empty;
        }

        // A script with a character that has no voice yet (Cast not run, or run on another script) is cast first.
        if (_castVoices is null || scriptObj.Sections.Any(section => !_castVoices.ContainsKey(section.Character)))
        {
            // Cast reads this same script, so afterwards each section's character has a key, and
            // the lookup below finds it.
            Cast(script);
        }

        foreach (var section in scriptObj.Sections)
        {
            var character = section.Character;
            var dialogue = section.Dialogue;
            // Named by the section's number. With no output folder set, Path.Join treats the null
            // as empty, so the path is relative and resolves against the working directory.
            var sectionFilepath = Path.Join(_outputFolderPath, $"dialog{section.DialogNo}.mp3");
            if (_castVoices is not null)
            {
                var request = new TtsRequest(sectionFilepath, _castVoices[character], dialogue);
                await _audioWorker.RunTtsAsync(request);
            }

            // Added in section order, which is the order MergeMp3Files receives them in.
            sectionFiles.Add(sectionFilepath);
        }

        _scriptFilepath = Path.Join(_outputFolderPath, "script.mp3");
        Mp3Merger.MergeMp3Files(sectionFiles, _scriptFilepath);

        // Only the merged file is kept, and its path is also stored in _scriptFilepath.
        DeleteScriptSectionFiles(sectionFiles);

        return _scriptFilepath;
    }

    private void DeleteScriptSectionFiles(List<string> sectionFiles)
    {
        foreach (var sectionFile in sectionFiles)
        {
            Microsoft.VisualBasic.FileIO.FileSystem.DeleteFile(sectionFile);
        }
    }
}
