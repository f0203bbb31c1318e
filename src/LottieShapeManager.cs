/*
 * Plugs the Lottie shape type into the editor: it creates the default shape, its view model and
 * its view, reports the media file a shape uses, and offers a right-click action that replaces the
 * animation. The view is bound to the view model, so replacing Shape.media and calling
 * OnDataLoaded is what makes it reload.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using DalviTraModel;
using DalviTraTools;
using System;
using System.Collections.Generic;
using System.Windows;
using System.ComponentModel.Composition;
using System.Windows.Controls;
using DalviTraManager;

namespace DalviTra
{
    [Export("IShapeManager", typeof(IShapeManager))]
    public class LottieShapeManager : IShapeManager, IShapeDropCreate, IShapeRightMenu
    {
        public ShapeType ShapeType
        {
            get { return ShapeType.Lottie; }
        }

        public bool IfSetLocation
        {
            get { return true; }
        }

        /// <summary>
        /// Returns null, not an empty list, when the shape has no media.
        /// </summary>
        public List<string> GetUsedResources(Shape shape)
        {
            if (!string.IsNullOrEmpty(shape.media))
            {
                return new List<string>() { shape.media };
            }
            return null;
        }

        public IShapeBaseVM CreateShapeVM()
        {
            return new LottieShapeVM();
        }

        public UserControl CreateShapeView()
        {
            LottieShapeView shapeView = new LottieShapeView();
            // Paths resolve against the view's data context, expected to be a LottieShapeVM; a new
            // AnimationFile value rebuilds the browser.
            shapeView.SetBinding(LottieShapeView.ShapeIdProperty, new System.Windows.Data.Binding("Shape.id"));
            shapeView.SetBinding(LottieShapeView.AnimationFileProperty, new System.Windows.Data.Binding("AnimationFile"));
            return shapeView;
        }

        #region 右键菜单
        public List<MultiRightMenuModel> GetMenuList(IShapeBaseVM vm)
        {
            return new List<MultiRightMenuModel>()
            {
                MultiRightMenuModel.LottieReplace
            };
        }

        /// <summary>
        /// Any other menu type is ignored.
        /// </summary>
        public void ExcuteMenu(IShapeBaseVM vm, RightMenuType type)
        {
            switch (type)
            {
                case RightMenuType.Shape_LottieReplace:
                    FileReplace(vm);
                    break;
            }
        }

        private void FileReplace(IShapeBaseVM vm)
        {
            if (vm == null)
                return;
            switch (vm.ShapeType)
            {
                case ShapeType.Lottie:
                    {
                        // Null or empty means nothing was chosen; the method then returns without
                        // recording an editor action.
                        string file = FileManager.ImportFileByType(FileManager.LocalFileType.LOCAL_FILE_TYPE_LOTTIE, false);
                        if (file == null || file.Equals(""))
                        {
                            return;
                        }

                        LoadingManager.Show("动画替换中...");
                        try
                        {
                            // Media takes the name returned by the copy; OnDataLoaded runs only
                            // after a successful copy.
                            vm.Shape.media = FileManager.CopyFileToPresentation(file);
                            LoadingManager.HideDelay("动画替换成功");
                            vm.OnDataLoaded();
                        }
                        catch (Exception)
                        {
                            LoadingManager.HideDelay("动画替换失败");
                        }
                    }
                    break;
            }
            // Reached after a replace attempt whether it succeeded or failed, and for view models
            // of other shape types.
            ShapesEditParams.PrepareEditorVM.AddAction(ActionType.CommonPre);
        }

        #endregion
        public Shape CreateDefaultShape(ShapeButton shapeButton)
        {
            // Starts with no media, so no animation shows until one is chosen.
            var shape = ShapeFactory.LottieShapeFromPresentation(string.Empty);
            shape.shapeStyle.Width = 220;
            shape.shapeStyle.Height = 138;
            return shape;
        }
    }
}
