// The editor's part, and no more: it loads the Lottie shape plug-in through MEF, adds a shape,
// and replaces its animation through the right-click menu. WPF does not run here, so no view is made.
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition.Hosting;
using DalviTra;
using DalviTraManager;
using DalviTraModel;
using DalviTraTools;

namespace Example
{
    public static class Program
    {
        public static void Main()
        {
            // The catalog holds only LottieShapeManager, so the export named "IShapeManager" can
            // come only from that type; GetExportedValue throws when no export, or more than one,
            // matches that name.
            var container = new CompositionContainer(new TypeCatalog(typeof(LottieShapeManager)));
            var manager = container.GetExportedValue<IShapeManager>("IShapeManager");

            var shape = ((IShapeDropCreate)manager).CreateDefaultShape(new ShapeButton());
            var vm = manager.CreateShapeVM();
            vm.Shape = shape;
            // Kept as a lambda so the list is read again at each call, once before the menu
            // actions and once after them; a null list prints as an empty line.
            Func<string> usedResources = () => string.Join(", ", manager.GetUsedResources(shape) ?? new List<string>());
            MessengerHelper.Register(manager, PrepareEvents.StopAnimation, msg => Console.WriteLine("StopAnimation: shape " + msg.data));

            Console.WriteLine("Shape " + shape.id + ": " + manager.ShapeType + " " + shape.shapeStyle.Width + " x " + shape.shapeStyle.Height);
            Console.WriteLine("Used resources: " + usedResources());
            Console.WriteLine("Presentation folder: " + FileManager.PresentationFolder);

            var rightMenu = (IShapeRightMenu)manager;
            // Each listed menu item is run in list order against the same view model, so its
            // effects on the shape pile up.
            foreach (var item in rightMenu.GetMenuList(vm))
            {
                Console.WriteLine("Menu: " + item.Title);
                rightMenu.ExcuteMenu(vm, item.MenuType);
            }

            Console.WriteLine("Media: " + shape.media);
            Console.WriteLine("Used resources: " + usedResources());
            // The cast throws when CreateShapeVM returned any other view model type.
            Console.WriteLine("AnimationFile: " + ((LottieShapeVM)vm).AnimationFile);
            // The count covers every action added to the static shared undo history during the
            // whole run.
            Console.WriteLine("Undo actions: " + ShapesEditParams.PrepareEditorVM.Actions.Count);
        }
    }
}
