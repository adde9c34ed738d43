using System;
using System.Drawing;
using System.Windows.Forms;

namespace WorldEditor
{
    public class EditorPanel : Panel
    {
        public const int GridSize = 24;

        const string SaveFile = "world.dat";

        public World World { get; private set; }

        public int SelectedBlockIndex { get; set; }

        public event EventHandler OnWorldLibraryUpdated;

        readonly Pen pen = new Pen(Color.DarkGray);

        public EditorPanel()
        {
            // Make the Paint event not flicker so much by specifying
            // that we want to draw to an off-screen buffer first
            // and then copy it to the screen.
            DoubleBuffered = true;
        }

        void UpdateBlockLibrary()
        {
            // Load blocks from the /textures/bricks directory.
            string[] pngFiles = System.IO.Directory.GetFiles("textures/bricks/", "*.png");
            // Blocks are appended in file order, so a block's index in the list is the value
            // stored in Grid.
            foreach (string file in pngFiles)
                World.Blocks.Add(new Block(file, (Bitmap)Image.FromFile(file)));

            // Notify UI that the block library has been updated.
            if (OnWorldLibraryUpdated != null)
                OnWorldLibraryUpdated(this, new EventArgs());
        }

        void ReleaseBlockLibrary()
        {
            // Free the bitmaps of the library that is being replaced, and the files they hold.
            if (World != null)
                foreach (Block block in World.Blocks)
                    block.Bitmap.Dispose();
        }

        public void CreateNew()
        {
            // A new world replaces the old one, and the block library is reloaded into its empty
            // Blocks list.
            ReleaseBlockLibrary();
            World = new World(64, 64);
            UpdateBlockLibrary();
        }

        public void Save()
        {
            // Write the size, then every cell in order; the blocks come from the textures library.
            using (System.IO.BinaryWriter writer = new System.IO.BinaryWriter(System.IO.File.Create(SaveFile)))
            {
                writer.Write(World.Width);
                writer.Write(World.Height);
                foreach (int cell in World.Grid)
                    writer.Write(cell);
            }
        }

        public void Load()
        {
            // Nothing has been saved yet.
            if (!System.IO.File.Exists(SaveFile))
                return;

            using (System.IO.BinaryReader reader = new System.IO.BinaryReader(System.IO.File.OpenRead(SaveFile)))
            {
                ReleaseBlockLibrary();
                World = new World(reader.ReadInt32(), reader.ReadInt32());
                for (int i = 0; i < World.Grid.Length; i++)
                    World.Grid[i] = reader.ReadInt32();
            }
            UpdateBlockLibrary();
        }

        protected override void OnResize(EventArgs eventargs)
        {
            base.OnResize(eventargs);

            // Redraw ourselves when resized.
            Invalidate();
        }

        private void DrawGrid(Graphics g)
        {
            // Vertical lines
            for (int i = 0; i < World.Width + 1; i++)
            {
                // Width + 1 lines are drawn so both the left and right edges of the grid are
                // closed.
                g.DrawLine(pen, i * GridSize, 0, i * GridSize, World.Height * GridSize);
            }

            // Horizontal lines
            for (int i = 0; i < World.Height + 1; i++)
            {
                g.DrawLine(pen, 0, i * GridSize, World.Width * GridSize, i * GridSize);
            }
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);

            // Convert from mouse coordinates to grid coordinates.
            int gridCol = e.X / GridSize;
            int gridRow = e.Y / GridSize;

            // Place a block when we click on the panel.
            if(World != null && gridCol >= 0 && gridRow >= 0 && gridCol < World.Width && gridRow < World.Height)
            {
                if (e.Button == MouseButtons.Left)
                {
                    // For example, a click at (50, 30) gives gridCol 2 and gridRow 1, so in a
                    // 64-wide world it sets index 1 * 64 + 2 = 66.
                    World.Grid[gridRow * World.Width + gridCol] = SelectedBlockIndex;
                }
                if (e.Button == MouseButtons.Right)
                {
                    World.Grid[gridRow * World.Width + gridCol] = -1;
                }
            }

            // Clicks outside the grid still repaint but leave the world unchanged.
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // Access to the graphics object to draw onto.
            Graphics g = e.Graphics;

            // Erase with black
            g.Clear(Color.Black);

            // Draw the grid lines once there is a world to size them.
            if (World != null)
                DrawGrid(g);

            // Draw world
            if (World != null)
            {
                for (int col = 0; col < World.Width; col++)
                {
                    for (int row = 0; row < World.Height; row++)
                    {
                        // Grid is stored row by row, so the cell at x=col, y=row sits at row *
                        // Width + col; -1 marks an empty cell.
                        int blockIndex = World.Grid[row * World.Width + col];
                        if (blockIndex != -1)
                        {
                            // Any value other than -1 must be a valid index into Blocks, including
                            // the wall value 1 set by World.
                            Block block = World.Blocks[blockIndex];
                            g.DrawImage(block.Bitmap, col * GridSize, row * GridSize, GridSize, GridSize);
                        }
                    }
                }
            }
        }
    }
}
