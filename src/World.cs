/*
 * Builds the editable map: a World keeps its size, the block library and a flat grid of block
 * indices where -1 means empty, and new worlds start empty except for border cells set to 1.
 */
using System.Collections.Generic;
using System.Drawing;

namespace WorldEditor
{
    public sealed class Block
    {
        public string Name { get; private set; }

        public Bitmap Bitmap { get; private set; }

        public Block(string name, Bitmap bitmap)
        {
            Name = name;
            Bitmap = bitmap;
        }
    }

    public sealed class World
    {
        public List<Block> Blocks { get; private set; }

        public int Width { get; private set; }

        public int Height { get; private set; }

        public int[] Grid { get; private set; }

        public World(int width, int height)
        {
            Width = width;
            Height = height;
            Blocks = new List<Block>();
            Grid = new int[width * height];

            // Set all grid blocks to -1.
            for (int i = 0; i < Grid.Length; i++)
                Grid[i] = -1;

            // Create surrounding walls of the world.
            for (int row = 0; row < Height; row++)
            {
                // Marks the left and right columns; in a 64-wide world, row 2 sets indices 128 and
                // 191.
                Grid[row * Width] = 1;
                Grid[row * Width + (Width - 1)] = 1;
            }
            for (int col = 0; col < Width; col++)
            {
                // Marks the top row (indices 0 to Width-1) and the bottom row, which starts at
                // (Height-1)*Width.
                Grid[col] = 1;
                Grid[(Height - 1) * Width + col] = 1;
            }
            
        }
    }
}
