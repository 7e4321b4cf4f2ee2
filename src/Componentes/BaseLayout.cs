/*
 * Builds the application shell directly on a RenderTreeBuilder. The MudBlazor theme, dialog,
 * snackbar and popover providers come first, followed by a MudLayout holding an app bar, a
 * navigation drawer that depends on the breakpoint, and the main content where the routed page's
 * Body is rendered. Two drawers are declared, each wrapped in a MudHidden, so only one shows at a
 * given screen width: a mini drawer from Sm up and a temporary overlay drawer on Xs. Both drawers
 * read and write the single _drawerOpen flag, which the app bar's menu button flips. Both also
 * receive the same OpcionesDeMenu list through the Menu component.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using MudBlazor.Utilities;
using System.Collections.Generic;
namespace Dalrazo.Blazor.Componentes
{
/// <summary>
/// Layout that hosts the MudBlazor theme, dialog, snackbar and popover providers, a top bar whose button
/// toggles the navigation drawer, and the page body.
/// </summary>
public class BaseLayout : LayoutComponentBase
{
    #region Settings
    /// <summary>
    /// Passed unchanged to both Menu instances. Menu enumerates it without a null check, so it
    /// should be set whenever the drawer content renders.
    /// </summary>
    [Parameter] public List<Menu.Elemento> OpcionesDeMenu { get; set; }
    #endregion
    /// <summary>
    /// One theme instance is handed to MudThemeProvider on every render. Tertiary is white with a
    /// zero alpha byte, so it is fully transparent. DrawerMiniWidthLeft sets the collapsed width of
    /// the mini drawer.
    /// </summary>
    MudTheme theme = new()
    {
        PaletteLight = new PaletteLight()
        {
            Primary = new MudColor("#6ECBB8"),
            PrimaryDarken = "#2F4858",
            PrimaryLighten = "#6ECBB8",
            TextPrimary = new MudColor("#000000"),
            PrimaryContrastText = new MudColor("#FFFFFF"),

            Secondary = new MudColor("#383838"),
            SecondaryDarken = "#121212",
            SecondaryLighten = "#969696",
            TextSecondary = new MudColor("#101010"),
            SecondaryContrastText = new MudColor("#EEEEEE"),

            Tertiary = new MudColor("#FFFFFF00"),
            TertiaryDarken = "#2F4858",
            TertiaryLighten = "#6ECBB8",
            TertiaryContrastText = new MudColor("#000000"),

            AppbarBackground = new MudColor("#6ECBB8"),
            Background = new MudColor("#EFEFEF"),

            ActionDefault = new MudColor("#6ECBB8"),
            DrawerText = new MudColor("#000000"),
            DrawerBackground = new MudColor("#6ECBB8")
        },
        Typography = new Typography
        {
            H1 = new H1 { FontSize =  "2em" , FontWeight = 400 },
            H2 = new H2 { FontSize =  "1.5em" , FontWeight = 400 },
            H3 = new H3 { FontSize =  "1.17em" , FontWeight = 600 },
            H4 = new H4 { FontSize =  "1em" , FontWeight = 600  },
            H5 = new H5 { FontSize =  "0.83em" , FontWeight = 400 },
            H6 = new H6 { FontSize =  "1.5em" , FontWeight = 400 },
            Default = new Default { FontSize =  "1em" },
            Body1 = new Body1() { FontSize = "1em" },
            Body2 = new Body2() { FontSize = "1em" },
            Button = new Button() { FontSize = "1em" }
        },
        LayoutProperties = new LayoutProperties
        {
            DrawerMiniWidthLeft = "65px",
            AppbarHeight = "50px"
        }
    };
    /// <summary>
    /// Shared by both drawers. Starting false leaves the mini drawer collapsed to its mini width
    /// and the temporary drawer hidden.
    /// </summary>
    bool _drawerOpen = false;

    /// <summary>
    /// Called from the app bar button. Because the callback is created with this as receiver, the
    /// component re-renders afterwards, and the new value reaches both drawers' Open attribute.
    /// </summary>
    void DrawerToggle()
    {
        _drawerOpen = !_drawerOpen;
    }

    /// <summary>
    /// Sequence numbers are literal constants so the diff can match each source position across
    /// renders. Any added frame needs its own fixed number.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudThemeProvider>(0);
        builder.AddAttribute(1, "Theme", theme);
        builder.CloseComponent();
        builder.AddMarkupContent(2, "\r\n");
        builder.OpenComponent<MudDialogProvider>(3);
        builder.CloseComponent();
        builder.AddMarkupContent(4, "\r\n");
        builder.OpenComponent<MudSnackbarProvider>(5);
        builder.CloseComponent();
        // MudBlazor 7 opens selects and menus only under a popover provider.
        builder.OpenComponent<MudPopoverProvider>(60);
        builder.CloseComponent();
        builder.AddMarkupContent(6, "\r\n\r\n");
        builder.OpenComponent<MudLayout>(7);
        builder.AddAttribute(8, "ChildContent", (RenderFragment)(layout =>
        {
            layout.OpenComponent<MudAppBar>(9);
            // Overrides the bar's left offset and width so it spans the whole page whether or not
            // a drawer is open.
            layout.AddAttribute(10, "Style", "margin-left: 0; width: 100%;");
            layout.AddAttribute(11, "Elevation", 0);
            layout.AddAttribute(12, "ChildContent", (RenderFragment)(appBar =>
            {
                appBar.OpenComponent<MudIconButton>(13);
                appBar.AddAttribute(14, "Icon", Icons.Material.Filled.Menu);
                appBar.AddAttribute(15, "Color", Color.Inherit);
                appBar.AddAttribute(16, "Edge", Edge.Start);
                appBar.AddAttribute(17, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, DrawerToggle));
                appBar.CloseComponent();
                appBar.AddMarkupContent(18, "\r\n        DALRAZO\r\n    ");
            }));
            layout.CloseComponent();
            layout.AddMarkupContent(19, "\r\n    ");
            // Supplies the current breakpoint that the MudHidden children below react to.
            layout.OpenComponent<MudBreakpointProvider>(20);
            layout.AddAttribute(21, "ChildContent", (RenderFragment)(breakpoints =>
            {
                breakpoints.OpenComponent<MudHidden>(22);
                // Hidden on Xs, so this mini drawer shows only from Sm up.
                breakpoints.AddAttribute(23, "Breakpoint", Breakpoint.Xs);
                breakpoints.AddAttribute(24, "ChildContent", (RenderFragment)(hidden =>
                {
                    hidden.OpenComponent<MudDrawer>(25);
                    hidden.AddAttribute(26, "Color", Color.Secondary);
                    // With Open false, the Mini variant stays at its mini width. OpenMiniOnHover
                    // false means only the menu button expands it.
                    hidden.AddAttribute(27, "Variant", DrawerVariant.Mini);
                    hidden.AddAttribute(28, "OpenMiniOnHover", false);
                    // Pushes the drawer down by the app bar height and gives it the rest of the
                    // height, so it starts under the bar.
                    hidden.AddAttribute(30, "Style", "margin-top: var(--mud-appbar-height); height: calc(100% - var(--mud-appbar-height));");
                    hidden.AddAttribute(31, "Open", _drawerOpen);
                    // Writes back any open state the drawer changes itself, keeping _drawerOpen in
                    // step with what is shown.
                    hidden.AddAttribute(32, "OpenChanged", EventCallback.Factory.Create<bool>(this, value => _drawerOpen = value));
                    hidden.AddAttribute(33, "ChildContent", (RenderFragment)(drawer =>
                    {
                        drawer.OpenComponent<MudNavMenu>(34);
                        drawer.AddAttribute(35, "ChildContent", (RenderFragment)(navMenu =>
                        {
                            navMenu.OpenComponent<Menu>(36);
                            navMenu.AddAttribute(37, "Elementos", OpcionesDeMenu);
                            navMenu.CloseComponent();
                        }));
                        drawer.CloseComponent();
                    }));
                    hidden.CloseComponent();
                }));
                breakpoints.CloseComponent();
                breakpoints.AddMarkupContent(38, "\r\n        ");
                breakpoints.OpenComponent<MudHidden>(39);
                // Hidden from Sm up, so this temporary drawer appears only on Xs screens.
                breakpoints.AddAttribute(40, "Breakpoint", Breakpoint.SmAndUp);
                breakpoints.AddAttribute(41, "ChildContent", (RenderFragment)(hidden =>
                {
                    hidden.OpenComponent<MudDrawer>(42);
                    hidden.AddAttribute(43, "Color", Color.Secondary);
                    // A Temporary drawer overlays the page and can close itself, which it reports
                    // through OpenChanged.
                    hidden.AddAttribute(44, "Variant", DrawerVariant.Temporary);
                    hidden.AddAttribute(45, "OpenMiniOnHover", false);
                    // The offset is the app bar height minus an eighth of it. With the theme's
                    // 50px bar that is 50 − 6.25 = 43.75px, and the height is 100% minus the same
                    // amount.
                    hidden.AddAttribute(47, "Style", "        margin-top: calc(var(--mud-appbar-height) - var(--mud-appbar-height)/8) !important;\r\n        height: calc(100% - calc(var(--mud-appbar-height) - var(--mud-appbar-height)/8));");
                    hidden.AddAttribute(48, "Open", _drawerOpen);
                    // Without this write-back, a drawer that closed itself would leave _drawerOpen
                    // true, and the next button click would only set it false, leaving the drawer
                    // closed.
                    hidden.AddAttribute(49, "OpenChanged", EventCallback.Factory.Create<bool>(this, value => _drawerOpen = value));
                    hidden.AddAttribute(50, "ChildContent", (RenderFragment)(drawer =>
                    {
                        drawer.OpenComponent<MudNavMenu>(51);
                        drawer.AddAttribute(52, "ChildContent", (RenderFragment)(navMenu =>
                        {
                            navMenu.OpenComponent<Menu>(53);
                            navMenu.AddAttribute(54, "Elementos", OpcionesDeMenu);
                            navMenu.CloseComponent();
                        }));
                        drawer.CloseComponent();
                    }));
                    hidden.CloseComponent();
                }));
                breakpoints.CloseComponent();
            }));
            layout.CloseComponent();
            layout.AddMarkupContent(55, "\r\n    ");
            layout.OpenComponent<MudMainContent>(56);
            // Padding on the sides and bottom of the page area.
            layout.AddAttribute(57, "Class", "px-4 pb-4");
            layout.AddAttribute(58, "ChildContent", (RenderFragment)(main =>
            {
                // Body is the routed page that this layout wraps.
                main.AddContent(59, Body);
            }));
            layout.CloseComponent();
        }));
        builder.CloseComponent();
    }
}
}
