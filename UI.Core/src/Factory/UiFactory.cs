/*
 * Builds WPF visual-tree templates (FrameworkElementFactory) from control settings and caches them
 * per model type. GenerateVisualTree(Type) asks ConfigurationProvider for that type's settings,
 * puts them under a wrap-panel root and stores the finished tree, so GetGeneratedVisualTree
 * succeeds only after that call for the same type. CreateUiControl dispatches on the runtime
 * settings type and recurses for group boxes and lists, whose children are placed by
 * AppendControlsToGrid or CreateListOfControls. Every step returns a Result, and a failed child is
 * not passed up to its container.
 */
namespace UI.Core.Factory {
    using FunctionalExtensions;

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;

    using UI.Core.Extentions;
    using UI.Core.Factory.GeneratedControls;
    using UI.Core.Factory.Settings;
    using UI.Core.Helpers;

    using static UI.Core.Helpers.TypeSwitch;

    public class UiFactory {
        /// <summary>
        /// Cache of generated trees keyed by model type; only GenerateVisualTree(Type) writes it,
        /// replacing the entry on a later call for the same type.
        /// </summary>
        private readonly Dictionary<Type, FrameworkElementFactory> _visualTrees =
            new Dictionary<Type, FrameworkElementFactory>();

        private static readonly object SyncObject = new object();
        private static UiFactory _instance;

        /// <summary>
        /// Lazily created singleton: the unlocked check returns an existing instance quickly, and
        /// the second check inside the lock stops two threads that both saw null from creating two
        /// factories.
        /// </summary>
        public static UiFactory Instance {
            get {
                if (_instance != null)
                {
                    return _instance;
                }

                lock (SyncObject)
                {
                    if (_instance == null)
                    {
                        _instance = new UiFactory();
                    }
                }

                return _instance;
            }
        }

        public Result<FrameworkElementFactory> GetGeneratedVisualTree(Type type) {
            // A missing key yields the default pair whose Value is null, which the next check
            // turns into a failure.
            var visualTree = _visualTrees.FirstOrDefault(record => record.Key == type);
            if ( visualTree.Value != null ) {
                return visualTree.Value.Ok();
            }

            return "VisualTree not exist".Fail<FrameworkElementFactory>();
        }

        public Result<FrameworkElementFactory> GenerateVisualTree(Type type) {
            var uiControls = ConfigurationProvider.Instance.GetUiControls(type);
            // The tree is cached only when both the settings lookup and the build succeed; a
            // failure leaves any earlier entry for the type untouched.
            return uiControls.OnSuccess(GenerateVisualTree)
                .OnSuccess(visualTree => { _visualTrees[type] = visualTree; });
        }

        public Result<FrameworkElementFactory> GenerateVisualTree(IEnumerable<UiControlSettingsBase> uiControls) {
            // The root is always a wrap panel, and the result is that root with the children
            // added.
            return CreateUiControl(new WrapPanelSettings()).OnSuccess(
                mainGrid => AppendControlsToGrid(mainGrid, uiControls)
            );
        }

        private Result<FrameworkElementFactory> AppendControlsToGrid(FrameworkElementFactory parent, IEnumerable<UiControlSettingsBase> uiControls) {
            return parent.ToResult()
                .OnSuccess(
                    grid => {
                        // Each control gets its own row in column 0; the column is never advanced.
                        int currentGridRow = 0;
                        int currentGridColumn = 0;
                        
                        foreach (var uiControl in uiControls ) {
                            CreateUiControl(uiControl)
                                .OnSuccess(element => {
                                    element.SetGridRowColumn(currentGridRow, currentGridColumn, 1, 1);
                                })
                                .OnSuccess(element => {
                                    grid.AppendChild(element);
                                })
                                .OnBoth(() => {
                                    // Runs whether or not the control was built, so a failed
                                    // control leaves its row empty: with three controls and the
                                    // second failing, children sit in rows 0 and 2.
                                    currentGridRow += 1;
                                });
                        }
                    }
                );
        }

        /// <summary>
        /// Picks a builder by the runtime type of the settings; a settings type with no case falls
        /// through to Default and fails.
        /// </summary>
        public Result<FrameworkElementFactory> CreateUiControl(UiControlSettingsBase uiControlSettings) {
            return Do<UiControlSettingsBase, Result<FrameworkElementFactory>>(uiControlSettings,
                Case<GroupBoxSettings, Result<FrameworkElementFactory>>(
                    groupBoxSettings => GroupBoxGeneratedControl.Default(groupBoxSettings)
                            .Conditional(
                                groupbox => groupBoxSettings.InnerControlsSettings.Count() != 0,
                                groupbox => {
                                    // A group box takes one child, so its inner controls go into a
                                    // one-column grid with a row each: three inner controls give a
                                    // 3×1 grid using rows 0 to 2. With no inner controls the group
                                    // box is returned empty.
                                    var gridSettings = new GridSettings();
                                    gridSettings.RowsNumber = groupBoxSettings.InnerControlsSettings.Count;
                                    gridSettings.ColumnsNumber = 1;

                                    return CreateUiControl(gridSettings)
                                        .OnSuccess(
                                            groupboxgrid => AppendControlsToGrid(
                                                groupboxgrid, 
                                                groupBoxSettings.InnerControlsSettings)
                                        )
                                        .OnSuccess(groupboxgrid => {
                                            groupbox.AppendChild(groupboxgrid);
                                            return groupbox;
                                        });
                                }
                            )
                    ),
                Case<IntegerUpDownSettings, Result<FrameworkElementFactory>>(
                    integerUpDownSettings => IntegerUpDownGeneratedControl.Default(integerUpDownSettings)
                ),
                Case<DoubleUpDownSettings, Result<FrameworkElementFactory>>(
                    doubleUpDownSettings => DoubleUpDownGeneratedControl.Default(doubleUpDownSettings)
                ),
                Case<ListSettings, Result<FrameworkElementFactory>>(
                    listSettings => ConfigurationProvider.Instance.GetList(listSettings.ListName)
                        .OnSuccess(
                            listconfiguration => CreateListOfControls(
                                listconfiguration.ListControls.Select(x => x.Settings).ToList(), 
                                listconfiguration.ItemsInColumn)
                        )
                ),
                Case<TextBoxSettings, Result<FrameworkElementFactory>>(
                    textBoxSettings => TextBoxGeneratedControl.Default(textBoxSettings)
                ),
                Case<ToggleButtonExtendedSettings, Result<FrameworkElementFactory>>(
                    toggleButtonExtendedSettings => ToggleButtonExtendedGeneratedControl.Default(toggleButtonExtendedSettings)
                ),
                Case<DropDownListSettings, Result<FrameworkElementFactory>>(
                    dropDownList => DropDownListGeneratedControl.Default(dropDownList)
                ),
                Case<WrapPanelSettings, Result<FrameworkElementFactory>>(
                    wrapPanel => WrapPanelGeneratedControl.Default(wrapPanel)
                ),
                Case<GridSettings, Result<FrameworkElementFactory>>(
                    gridSettings => GridGeneratedControl.Default(gridSettings)
                ),
                Case<LabelSettings, Result<FrameworkElementFactory>>(
                    labelSettings => LabelGeneratedControl.Default(labelSettings)
                ),
                Case<ScrollViewerSettings, Result<FrameworkElementFactory>>(
                    scrollViewerSettings => ScrollViewerGeneratedControl.Default(scrollViewerSettings)
                ),
                Default(() => {
                    return "Element can't be generated".Fail<FrameworkElementFactory>();
                })
            );
        }

        /// <summary>
        /// Lays list items into a uniform wrap panel capped at itemsInColumn rows, pairing each
        /// item with a number label counted from 1 and passing the "ListLabelStyle" name. The
        /// ListSettings case fetches the list configuration from ConfigurationProvider first, so an
        /// unknown list name fails before this runs.
        /// </summary>
        private Result<FrameworkElementFactory> CreateListOfControls(IEnumerable<UiControlSettingsBase> listControls, int itemsInColumn) {
            return UniformWrapPanelGeneratedControl.DefaultWithRowsLimit(itemsInColumn)
                .OnSuccess(
                    wrappanel => {
                        var counter = 1;
                        foreach (var listItemControls in listControls) {
                            CreateUiControl(listItemControls)
                                .OnSuccess(
                                    control => LabelGeneratedControl.AppendLeftRight(
                                            new LabelSettings(0, counter.ToString(), null), control, 
                                            "ListLabelStyle")
                                        .OnSuccess(label => {
                                            wrappanel.AppendChild(label);
                                        })
                                );
                            // Advances even when an item fails, so labels keep the item's
                            // position: if the second of three fails, labels 1 and 3 appear.
                            counter++;
                        }
                    }
                );
        }
    }
}
