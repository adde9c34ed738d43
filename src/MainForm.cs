using System;
using System.Drawing;
using System.Windows.Forms;

namespace WorldEditor
{
    public class MainForm : Form
    {
        readonly EditorPanel editorPanel = new EditorPanel();

        readonly ListBox blockList = new ListBox();

        public MainForm()
        {
            Text = "WorldEditor";
            ClientSize = new Size(1024, 768);

            // The panel takes no scroll offset itself, so a container scrolls it instead.
            Panel scrollPanel = new Panel();
            scrollPanel.Dock = DockStyle.Fill;
            scrollPanel.AutoScroll = true;
            scrollPanel.Controls.Add(editorPanel);

            blockList.Dock = DockStyle.Left;
            blockList.SelectedIndexChanged += blockList_SelectedIndexChanged;

            MenuStrip menu = new MenuStrip();
            ToolStripMenuItem fileMenu = new ToolStripMenuItem("File");
            fileMenu.DropDownItems.Add("New", null, delegate { editorPanel.CreateNew(); });
            fileMenu.DropDownItems.Add("Save", null, delegate { editorPanel.Save(); });
            fileMenu.DropDownItems.Add("Load", null, delegate { editorPanel.Load(); });
            menu.Items.Add(fileMenu);
            MainMenuStrip = menu;

            // Docked controls are laid out last added first, so the filling one goes in first.
            Controls.Add(scrollPanel);
            Controls.Add(blockList);
            Controls.Add(menu);

            // The editor starts with a new world, as File > New makes.
            editorPanel.OnWorldLibraryUpdated += editorPanel_OnWorldLibraryUpdated;
            editorPanel.CreateNew();
        }

        void editorPanel_OnWorldLibraryUpdated(object sender, EventArgs e)
        {
            // Refill the list from the new library; an entry's index is its block's index.
            blockList.Items.Clear();
            foreach (Block block in editorPanel.World.Blocks)
                blockList.Items.Add(System.IO.Path.GetFileNameWithoutExtension(block.Name));

            // Size the panel to the world, its closing grid lines included, and redraw it.
            editorPanel.Size = new Size(editorPanel.World.Width * EditorPanel.GridSize + 1, editorPanel.World.Height * EditorPanel.GridSize + 1);
            editorPanel.Invalidate();
        }

        void blockList_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Clearing the list deselects it; the chosen block stays until another is chosen.
            if (blockList.SelectedIndex != -1)
                editorPanel.SelectedBlockIndex = blockList.SelectedIndex;
        }
    }
}
