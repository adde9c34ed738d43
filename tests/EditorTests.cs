/*
 * Drives the editor through its public members and a reflected click hook, covering wall layout,
 * block loading from the brick textures, placing and erasing cells, the window's list, drawing,
 * and saving to world.dat in the working directory. Grid indices assume a 64-cell-wide world.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using WorldEditor;
using Xunit;

public class EditorTests
{
    /// <summary>
    /// Invokes the protected click handler directly, so no window or real mouse is needed.
    /// </summary>
    static void Click(EditorPanel panel, MouseButtons button, int x, int y)
    {
        typeof(Control).GetMethod("OnMouseClick", BindingFlags.NonPublic | BindingFlags.Instance)
            .Invoke(panel, new object[] { new MouseEventArgs(button, 1, x, y, 0) });
    }

    [Fact]
    public void NewWorldHasWallsAroundEmptyCells()
    {
        // The border holds 1 and every inner cell holds -1, the empty value.
        World world = new World(5, 4);
        for (int y = 0; y < 4; y++)
            for (int x = 0; x < 5; x++)
                Assert.Equal(x == 0 || y == 0 || x == 4 || y == 3 ? 1 : -1, world.Grid[y * 5 + x]);
    }

    [Fact]
    public void CreateNewLoadsOneBlockPerPng()
    {
        EditorPanel panel = new EditorPanel();
        int raised = 0;
        panel.OnWorldLibraryUpdated += delegate { raised++; };
        panel.CreateNew();
        Assert.Equal(System.IO.Directory.GetFiles("textures/bricks", "*.png").Length, panel.World.Blocks.Count);
        Assert.Equal(1, raised);
    }

    [Fact]
    public void ClicksPlaceEraseAndIgnoreOutside()
    {
        EditorPanel panel = new EditorPanel();
        // A click before any world exists must not throw.
        Click(panel, MouseButtons.Left, 50, 30);
        panel.CreateNew();
        panel.SelectedBlockIndex = 0;
        // With the expected grid size, pixel (50, 30) lies in column 2, row 1.
        Click(panel, MouseButtons.Left, 50, 30);
        Assert.Equal(0, panel.World.Grid[1 * 64 + 2]);
        Click(panel, MouseButtons.Right, 50, 30);
        Assert.Equal(-1, panel.World.Grid[1 * 64 + 2]);
        // Copy the grid so the outside click is checked against the old values.
        int[] before = (int[])panel.World.Grid.Clone();
        // An x past the 64th column falls off the grid.
        Click(panel, MouseButtons.Left, 64 * EditorPanel.GridSize + 5, 30);
        Assert.Equal(before, panel.World.Grid);
    }

    [Fact]
    public void MainWindowListsBlocksAndSelects()
    {
        using (MainForm form = new MainForm())
        {
            ListBox list = form.Controls.OfType<ListBox>().Single();
            // The editor sits inside the scrolling container, not directly on the form.
            EditorPanel panel = form.Controls.OfType<Panel>().Single().Controls.OfType<EditorPanel>().Single();
            Assert.Equal(panel.World.Blocks.Count, list.Items.Count);
            list.SelectedIndex = 1;
            Assert.Equal(1, panel.SelectedBlockIndex);
        }
    }

    [Fact]
    public void PanelDrawsWallBlock()
    {
        EditorPanel panel = new EditorPanel();
        panel.Size = new Size(100, 100);
        using (Bitmap bitmap = new Bitmap(100, 100))
        {
            // Drawing with no world yet must not throw.
            panel.DrawToBitmap(bitmap, new Rectangle(0, 0, 100, 100));
            panel.CreateNew();
            panel.DrawToBitmap(bitmap, new Rectangle(0, 0, 100, 100));
            // Pixel (12, 12) lies in the corner cell, a wall of value 1, so it must match block
            // 1's own pixel at that point.
            Assert.Equal(panel.World.Blocks[1].Bitmap.GetPixel(12, 12), bitmap.GetPixel(12, 12));
        }
    }

    [Fact]
    public void SaveThenLoadBringsBackTheWorld()
    {
        EditorPanel panel = new EditorPanel();
        panel.CreateNew();
        // Cell 66 is column 2 of row 1, an inner cell.
        panel.World.Grid[66] = 0;
        try
        {
            panel.Save();
            panel.CreateNew();
            Assert.Equal(-1, panel.World.Grid[66]);
            panel.Load();
            Assert.Equal(0, panel.World.Grid[66]);
            Assert.Equal(1, panel.World.Grid[64 * 64 - 1]);
            Assert.NotEmpty(panel.World.Blocks);
        }
        finally
        {
            // Delete the saved file so a later Load finds none.
            System.IO.File.Delete("world.dat");
        }
    }

    [Fact]
    public void LoadWithoutSaveKeepsTheWorld()
    {
        EditorPanel panel = new EditorPanel();
        panel.CreateNew();
        World world = panel.World;
        // With no world.dat present, Load leaves the same world object in place.
        panel.Load();
        Assert.Same(world, panel.World);
    }
}
