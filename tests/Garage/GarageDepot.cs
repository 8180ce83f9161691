using System;
using UnityEngine;
using Xunit;

namespace Tests.Garage
{
    // The depot as the player uses it in the garage: its key opens it, a category button has it lay out the
    // buttons of that category's cubes, a cube's robot-point button puts one in the cart and the cart's confirm
    // buys what the cart holds.
    static class GarageDepot
    {
        const int DepotKey = -700118695;

        public static CubeDepot Open()
        {
            CubeDepot depot = Tests.Social.GarageScene.Find<CubeDepot>();
            GarageRoot.Press(DepotKey);
            Assert.True(Frames.RunUntil(() => depot.IsActive(), 10), "the depot never opened");
            return depot;
        }

        /// <summary>
        /// Clicks the category's button; the ids of the cubes the depot lays out for it.
        /// </summary>
        public static uint[] ShowCategory(CubeDepot depot, CubeCategory category)
        {
            ICubeCatalog catalog = GarageRoot.Get<ICubeCatalog>();
            // the buttons laid out before the click go at the frame's end, and the new ones come with the unlocked items
            DepotCubeButton[] before = Buttons(depot);
            UIStandIn.Click(Array.Find(depot.GetComponentsInChildren<UICubeCategoryButton>(), b => b.cubeCategory == category).gameObject);
            Func<DepotCubeButton[]> buttons = () => Buttons(depot);
            Assert.True(Frames.RunUntil(() => buttons().Length > 0 && Array.TrueForAll(buttons(), b => Array.IndexOf(before, b) < 0 && catalog.CubeTypeDataOf(b.type).cubeData.category == category), 20), "the depot never laid out the category's cubes\n" + Errors());
            // the buttons' add buttons start on the next frame
            EngineHost.RunFrames(1);
            uint[] ids = Array.ConvertAll(buttons(), b => b.type.ID);
            Array.Sort(ids);
            return ids;
        }

        public static void AddToCart(CubeDepot depot, uint cube)
        {
            UIStandIn.Click(Array.Find(Buttons(depot), b => b.type.ID == cube).rpButton);
        }

        // the cube buttons the depot's layout laid out
        static DepotCubeButton[] Buttons(CubeDepot depot)
        {
            return depot.GetComponentInChildren<CubeDepotLayout>().panel.GetComponentsInChildren<DepotCubeButton>();
        }

        public static void Confirm(CubeDepot depot)
        {
            UIStandIn.Click(depot.GetComponentInChildren<UIProcessCartButton>().gameObject);
        }

        public static string Errors()
        {
            return string.Join("\n", EngineHost.Log.FindAll(l => l.StartsWith("Error") || l.StartsWith("Exception")));
        }
    }
}
