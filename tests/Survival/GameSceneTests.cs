/*
 * Checks that the Game scene opens on the HUD, and how windows hide it or leave it shown as they
 * open and close. The recipes window keeps the HUD shown. The restore and backpack windows hide
 * it, and closing them brings it back.
 */
using Acme.Gui.Controllers;
using Acme.Gui.Signals;
using Example;
using FloatingButton;
using FloatingButton.Signals;
using Survival.Models;
using Survival.RestoreStatus;
using Survival.Views;
using Survival.Views.Panels;
using Survival.Windows;
using UnityEngine;
using Xunit;

namespace Tests.Survival
{
    public class GameSceneTests
    {
        /// <summary>
        /// Clicks the object held in the named private field through the UI camera.
        /// </summary>
        private static void Tap(Component view, string button) => UICamera.Click(Inspector.Get<Component>(view, button).gameObject);

        [Fact]
        public void TheGameSceneStartsOnTheHudAndItsWindowsCloseBackToIt()
        {
            Engine.Reset();
            var c = Scenes.Build("Game").Container;
            var windows = c.Resolve<WindowsController>();
            var hud = c.Resolve<HudView>();
            Engine.Run(0.1f);
            Assert.True(hud.gameObject.activeSelf);

            // Health 40 shows as 0.4 on the bar one frame later.
            c.Resolve<PlayerStatus>().Health.SetValue(40);
            Engine.Frame(0.1f);
            Assert.Equal(0.4f, Inspector.Get<UISlider>(c.Resolve<HudHealthBar>(), "_healthBar").value, 3);

            windows.Window<RecipesWindowManager, StationInstance>().Fire(c.Resolve<StationManager>().Current);
            Assert.True(hud.gameObject.activeSelf);
            Tap(c.Resolve<RecipesWindowView>(), "_close");
            windows.Window<RestoreManager>().Fire();
            Assert.False(hud.gameObject.activeSelf);
            Tap(c.Resolve<RestoreView>(), "_closeButton");
            Assert.True(hud.gameObject.activeSelf);

            // Listened again, the floating buttons add a marker's button once.
            c.Resolve<AddButton>().Fire(new FloatingButtonParameters("tree", "wood", Vector3.zero, 50f), () => { });
            Assert.Single(c.Resolve<FloatingButtonView>().GetComponentsInChildren<FloatingButton.FloatingButton>(true));

            var machine = c.Resolve<MachinePanel>();
            // The backpack opened for Machine shows the machine panel inside it; closing the
            // backpack hides the panel again.
            windows.Window<BackpackManager, string>().Fire("Machine");
            Assert.True(machine.gameObject.activeInHierarchy);
            Assert.False(hud.gameObject.activeSelf);
            Tap(c.Resolve<BackpackView>(), "_close");
            Assert.False(machine.gameObject.activeInHierarchy);
            Assert.True(hud.gameObject.activeSelf);

            // Back with no window open leaves the HUD shown.
            c.Resolve<OnBack>().Fire();
            Assert.True(hud.gameObject.activeSelf);
        }
    }
}
