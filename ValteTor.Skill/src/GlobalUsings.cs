global using System.ComponentModel;
global using ValteTor.Core;
global using ValteTor.Core.Meta;
global using ValteTor.Memory;
