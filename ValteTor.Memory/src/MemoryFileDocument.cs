/*
 * Holds a memory document whose content comes from files or streams gathered in a FileCollection,
 * and exposes their combined text. It also tracks a processing Status that raises PropertyChanged
 * on change. File paths given to the constructor are added before Status is set. Tag text in
 * "key:value" pairs joined by commas can be added to the document or built into a separate
 * TagCollection.
 */
using ValteTor.Core;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;

namespace ValteTor.Memory
{
    public enum MemoryFileDocumentStateKind
    {
        Ready,
        Processing,
        Complete,
        Exception
    }

    public class MemoryFileDocument : MemoryDocument, INotifyPropertyChanged
    {
        /// <summary>
        /// Starts as Ready, the first enum member, so the constructor's Ready assignment raises no
        /// PropertyChanged.
        /// </summary>
        private MemoryFileDocumentStateKind _status;
        public MemoryFileDocumentStateKind Status
        {
            get { return _status; }
            set
            {
                // Assigning the same value does nothing, so listeners hear only real changes.
                if (_status != value)
                {
                    _status = value;
                    OnPropertyChanged(nameof(Status));
                }
            }
        }

        public ValteTor.Memory.FileCollection Files { get; } = new();

        public MemoryFileDocument(string id, TagCollection tags = null, IEnumerable<string> filePaths = null) : base(id, tags)
        {
            if (filePaths != null)
            {
                foreach (var filePath in filePaths)
                {
                    this.AddFile(filePath);
                }
            }
            Status = MemoryFileDocumentStateKind.Ready;
        }

        /// <summary>
        /// Rebuilt from Files on every read, so it reflects files added later.
        /// </summary>
        public string FileText => Files.ToText();

        private void AddFile(string filePath) => this.Files.AddFile(filePath);

        //MARK: Stream
        public MemoryFileDocument AddStream(string fileName, System.IO.Stream stream)
        {
            if (stream == null)
            {
                // The check runs before Files is touched, so a null stream adds nothing.
                throw new MemoryException("The content stream is NULL");
            }
            this.Files.AddStream(fileName, stream);
            // Returning this lets AddStream calls be chained.
            return this;
        }

        //MARK: Tags
        public void AddTag(string tagText)
        {
            // tagText must not be null; " a:1, b:2,c" adds (a,1) and (b,2) through the key/value
            // overload.
            var tags = tagText.Split(",");
            foreach (var tag in tags)
            {
                var parts = tag.Split(":");
                // Entries with no colon ("c") or more than one ("x:y:z") are skipped silently.
                if (parts.Length == 2)
                {
                    var key = parts[0].Trim();
                    string value = parts[1].Trim();
                    this.AddTag(key, value);
                }
            }
        }
        /// <summary>
        /// Parses by the same rules as AddTag, but fills a new collection and leaves any document
        /// unchanged.
        /// </summary>
        public static TagCollection BuildTag(string tagText)
        {
            var result = new TagCollection();
            var tags = tagText.Split(",");
            foreach (var tag in tags)
            {
                var parts = tag.Split(":");
                if (parts.Length == 2)
                {
                    var key = parts[0].Trim();
                    string value = parts[1].Trim();
                    result.Add(key, value);
                }
            }
            return result;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
