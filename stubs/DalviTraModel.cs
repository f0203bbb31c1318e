// Stand-in for the editor's model library DalviTraModel: only the members the Lottie shape uses.
using System.Threading;

namespace DalviTraModel
{
    public enum ShapeType
    {
        Lottie
    }

    public enum ActionType
    {
        CommonPre
    }

    public enum RightMenuType
    {
        Shape_LottieReplace
    }

    public class ShapeStyle
    {
        public double Width { get; set; }

        public double Height { get; set; }
    }

    public class Shape
    {
        public int id { get; set; }

        public ShapeType type { get; set; }

        public string media { get; set; }

        public ShapeStyle shapeStyle { get; set; }
    }

    public class ShapeButton
    {
    }

    public static class ShapeFactory
    {
        private static int lastId;

        public static Shape LottieShapeFromPresentation(string media)
        {
            return new Shape()
            {
                id = Interlocked.Increment(ref lastId),
                type = ShapeType.Lottie,
                media = media,
                shapeStyle = new ShapeStyle()
            };
        }
    }

    public class MultiRightMenuModel
    {
        public static MultiRightMenuModel LottieReplace
        {
            get { return new MultiRightMenuModel(RightMenuType.Shape_LottieReplace, "替换动画"); }
        }

        public MultiRightMenuModel(RightMenuType menuType, string title)
        {
            MenuType = menuType;
            Title = title;
        }

        public RightMenuType MenuType { get; private set; }

        public string Title { get; private set; }
    }
}
