// Stand-in for the editor's shape manager library DalviTraManager: the interfaces a shape plug-in
// implements, and the editor's undo history that edits are recorded in.
using System.Collections.Generic;
using System.Windows.Controls;
using DalviTra;
using DalviTraModel;

namespace DalviTraManager
{
    public interface IShapeManager
    {
        ShapeType ShapeType { get; }

        bool IfSetLocation { get; }

        List<string> GetUsedResources(Shape shape);

        IShapeBaseVM CreateShapeVM();

        UserControl CreateShapeView();
    }

    public interface IShapeDropCreate
    {
        Shape CreateDefaultShape(ShapeButton shapeButton);
    }

    public interface IShapeRightMenu
    {
        List<MultiRightMenuModel> GetMenuList(IShapeBaseVM vm);

        void ExcuteMenu(IShapeBaseVM vm, RightMenuType type);
    }

    public class PrepareEditorVM
    {
        public List<ActionType> Actions { get; } = new List<ActionType>();

        public void AddAction(ActionType type)
        {
            Actions.Add(type);
        }
    }

    public static class ShapesEditParams
    {
        public static PrepareEditorVM PrepareEditorVM { get; } = new PrepareEditorVM();
    }
}
