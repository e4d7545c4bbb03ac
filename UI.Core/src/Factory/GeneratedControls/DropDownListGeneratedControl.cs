/*
 * Builds a ComboBox factory from DropDownListSettings in one of two modes, then wraps it with a
 * label through LabelGeneratedControl.AppendTopBottom. In property mode each collection entry
 * becomes an explicit ComboBoxItem, and the selection is read from each item's Tag. In
 * items-source mode the collection becomes ItemsSource, showing Key.Content and selecting by
 * Value. In both modes SelectedValue is first set to the first entry's Value, which throws if
 * CollectionItems is empty, and is then bound to PropertyName.
 */
using FunctionalExtensions;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using UI.Core.Extentions;
using UI.Core.Factory.Settings;

namespace UI.Core.Factory.GeneratedControls
{
    class DropDownListGeneratedControl : GeneratedControlBase
    {
        public static Result<FrameworkElementFactory> Default(DropDownListSettings settings)
        {
            // Order matters: the empty item is appended before the property-bound items, so it
            // stays at index zero. With an items source no child item may be added.
            return new DropDownListGeneratedControl()
                .GenerateControl<ComboBox>()
                   .Conditional(ddl => settings.ZeroIndexEmptyValue && settings.SourceAsProperties,
                                    ddl => GetFrameworkElementFactory<ComboBoxItem>().OnSuccess(item => item.SetValue(ContentControl.ContentProperty, ""))
                                                                                       .OnSuccess(item => ddl.AppendChild(item)))
                   .Conditional(ddl => settings.SourceAsProperties,
                                    ddl => {
                                        // Each entry's key Content is turned into a string and
                                        // used twice as a binding path: for the item's text, and,
                                        // through CollectionToVisibilityConverter, for its
                                        // visibility. The entry's Value goes into Tag, which the
                                        // later "Tag" SelectedValuePath reads. If one item fails
                                        // to generate, only that item is skipped.
                                        foreach (var property in settings.CollectionItems)
                                            GetFrameworkElementFactory<ComboBoxItem>()
                                                .OnSuccess(item => item.SetBinding(ContentControl.ContentProperty,
                                                                                            property.Key.Content.ToString(),
                                                                                            settings.RelativeSourseType))
                                                .OnSuccess(item => item.SetValue(FrameworkElement.TagProperty, property.Value))
                                                .OnSuccess(item => item.SetBinding(UIElement.VisibilityProperty,
                                                                                            property.Key.Content.ToString(),
                                                                                            settings.RelativeSourseType,
                                                                                            settings.CollectionToVisibilityConverter))
                                                .OnSuccess(item => ddl.AppendChild(item));
                                    },
                                    ddl => ddl.SetValue(ItemsControl.ItemsSourceProperty, settings.CollectionItems))
                    .Conditional(ddl => !settings.SourceAsProperties,
                                 ddl => {
                                     // These paths are resolved against each element of the items
                                     // source, so the elements must expose Key.Content and Value.
                                     ddl.SetValue(ItemsControl.DisplayMemberPathProperty, "Key.Content");
                                     ddl.SetValue(Selector.SelectedValuePathProperty, "Value");
                                 },
                                 ddl => ddl.SetValue(Selector.SelectedValuePathProperty, "Tag"))
                   .OnSuccess(ddl => ddl.SetValue(Selector.SelectedValueProperty, settings.CollectionItems.First().Value))
                   .Conditional(ddl => settings.RelativeSourseType == null,
                                ddl => ddl.SetBinding(Selector.SelectedValueProperty, settings.PropertyName),
                                ddl => ddl.SetBinding(Selector.SelectedValueProperty,
                                                      settings.PropertyName,
                                                      settings.RelativeSourseType,
                                                      settings.ValueConverter))
                 .OnSuccess(control => LabelGeneratedControl.AppendTopBottom(settings.LabelSettings, control));
        }
    }
}
