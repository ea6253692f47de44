// Stand-in for nopCommerce's Nop.Web.Framework assembly (the host program): only what the plugin calls.
using System.ComponentModel;
using Microsoft.Extensions.DependencyInjection;
using Nop.Core.Infrastructure;
using Nop.Services.Localization;

namespace Nop.Web.Framework.Menu
{
    public class AdminMenuItem
    {
        public string Title { get; set; }
        public string Url { get; set; }
        public bool Visible { get; set; }
        public string IconClass { get; set; }
        public string SystemName { get; set; }
        public bool OpenUrlInNewTab { get; set; }
        public List<AdminMenuItem> ChildNodes { get; } = [];
    }
}

namespace Nop.Web.Framework.Models
{
    public abstract record BaseNopModel;

    public interface ISettingsModel;
}

namespace Nop.Web.Framework.Mvc.ModelBinding
{
    // The display name is the text of the resource that the key names.
    public class NopResourceDisplayNameAttribute(string resourceKey) : DisplayNameAttribute(resourceKey)
    {
        public override string DisplayName =>
            EngineContext.Current.GetRequiredService<ILocalizationService>().GetResourceAsync(DisplayNameValue).Result;
    }
}
