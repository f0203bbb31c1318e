/*
 * Tests drive the Lottie shape manager the way the editor does: MEF composition finds it, it
 * builds the default shape and its view model, and its replace menu runs against the stub file
 * manager. Each test instance gets its own presentation folder and StopAnimation listener, set up
 * in the constructor and torn down in Dispose. Replace feeds a path to the stub's console-based
 * open-file dialog before running the menu, so that a picked, cancelled or missing file can be
 * scripted.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using DalviTra;
using DalviTraManager;
using DalviTraModel;
using DalviTraTools;
using Xunit;

namespace LottieShape.Tests
{
    // One class, so that its tests run one at a time: they share the console, the messenger and the undo history.
    public class LottieShapeManagerTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test copies into a fresh folder,
        /// which Dispose deletes.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "lottie-tests-" + Guid.NewGuid().ToString("N"));
        private readonly IShapeManager manager;
        private readonly Shape shape;
        private readonly IShapeBaseVM vm;
        private readonly List<object> stopped = new List<object>();

        public LottieShapeManagerTests()
        {
            FileManager.PresentationFolder = folder;
            var container = new CompositionContainer(new TypeCatalog(typeof(LottieShapeManager)));
            // Asking by this contract name finds only an export declared under the name
            // "IShapeManager", not one under the default type-name contract.
            manager = container.GetExportedValue<IShapeManager>("IShapeManager");
            // The same exported object must also implement IShapeDropCreate and IShapeRightMenu
            // for the casts here and in Replace to succeed.
            shape = ((IShapeDropCreate)manager).CreateDefaultShape(new ShapeButton());
            vm = manager.CreateShapeVM();
            vm.Shape = shape;
            MessengerHelper.Register(this, PrepareEvents.StopAnimation, msg => stopped.Add(msg.data));
        }

        public void Dispose()
        {
            // Drops this instance's registration so that a later test's StopAnimation messages are
            // not added to this list.
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Unregister(this);
            if (Directory.Exists(folder))
            {
                Directory.Delete(folder, true);
            }
        }

        private void Replace(string typed)
        {
            // The stub dialog reads one line, so the newline ends the pick, and an empty line is
            // its cancelled pick.
            Console.SetIn(new StringReader(typed + "\n"));
            ((IShapeRightMenu)manager).ExcuteMenu(vm, RightMenuType.Shape_LottieReplace);
        }

        [Fact]
        public void EditorFindsTheShapeCreatesItAndListsItsMenu()
        {
            Assert.Equal(ShapeType.Lottie, manager.ShapeType);
            Assert.True(manager.IfSetLocation);
            Assert.Equal(220, shape.shapeStyle.Width);
            Assert.Equal(138, shape.shapeStyle.Height);
            // With the default shape's media, no resources are listed and AnimationFile is empty.
            Assert.Null(manager.GetUsedResources(shape));
            Assert.Equal("", ((LottieShapeVM)vm).AnimationFile);

            // AnimationFile follows shape.media without vm.Shape being set again, so it is derived
            // from the current shape on each read.
            shape.media = "a.json";
            Assert.Equal(new List<string>() { "a.json" }, manager.GetUsedResources(shape));
            Assert.Equal("file://" + Path.Combine(folder, "a.json"), ((LottieShapeVM)vm).AnimationFile);

            var menu = Assert.Single(((IShapeRightMenu)manager).GetMenuList(vm));
            Assert.Equal(RightMenuType.Shape_LottieReplace, menu.MenuType);
        }

        [Fact]
        public void ReplaceCopiesTheFileReloadsAndRecordsAnUndoAction()
        {
            string picked = Path.GetTempFileName();
            File.WriteAllText(picked, "{}");
            // The undo history is static and shared by all tests, so only the growth from this
            // baseline is checked.
            int actions = ShapesEditParams.PrepareEditorVM.Actions.Count;
            var changed = new List<string>();
            ((LottieShapeVM)vm).PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            Replace(picked);
            // Deleting the picked file after the replace shows that the presentation holds its own
            // copy.
            File.Delete(picked);

            Assert.Equal("{}", File.ReadAllText(FileManager.GetPresentationPath(shape.media)));
            Assert.Equal("file://" + Path.Combine(folder, shape.media), ((LottieShapeVM)vm).AnimationFile);
            Assert.Contains("AnimationFile", changed);
            Assert.Equal(new List<object>() { shape.id }, stopped);
            Assert.Equal(actions + 1, ShapesEditParams.PrepareEditorVM.Actions.Count);
            Assert.Equal(ActionType.CommonPre, ShapesEditParams.PrepareEditorVM.Actions[actions]);
        }

        [Fact]
        public void CancelledPickChangesNothingAndFailedCopyKeepsTheOldMedia()
        {
            shape.media = "old.json";
            int actions = ShapesEditParams.PrepareEditorVM.Actions.Count;

            Replace("");
            Assert.Equal("old.json", shape.media);
            Assert.Equal(actions, ShapesEditParams.PrepareEditorVM.Actions.Count);

            var output = new StringWriter();
            var console = Console.Out;
            Console.SetOut(output);
            try
            {
                // The stub creates the folder and then File.Copy throws for the missing file; the
                // manager must report this on the console instead of throwing.
                Replace(Path.Combine(folder, "missing.json"));
            }
            finally
            {
                // Restored in finally so that a throwing replace doesn't leave later output
                // captured.
                Console.SetOut(console);
            }
            Assert.Equal("old.json", shape.media);
            Assert.Contains("动画替换失败", output.ToString());
            // Neither the cancelled nor the failed replace may send StopAnimation.
            Assert.Empty(stopped);
        }
    }
}
