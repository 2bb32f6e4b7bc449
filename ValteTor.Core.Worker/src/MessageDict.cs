/*
 * A dictionary of object values keyed by string, adding no members.
 */
using System.Collections.Generic;

namespace ValteTor.Core.Worker;

public class MessageDict : Dictionary<string, object>;
