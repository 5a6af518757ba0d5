/*
 * Packs rectangles into a square area by guillotine splitting: each placed item carves its free
 * container into a strip beside it along x and a band past it along y. BoxPacker keeps a list of
 * free containers, sorted smallest first by Width + Height, and a list of filled ones. Pack must
 * run first; Resize then rescales the filled containers, and Apply hands each item its final
 * position and size.
 */
using System.Collections.Generic;
using Pelsara.LaneRacers.Extensions;
using UnityEngine;

namespace Pelsara.LaneRacers.Packing
{
  /// <summary>
  /// Axis-aligned rectangle at Position; content stays null until Insert places an item in it.
  /// </summary>
  public class BoxContainer : IContainer
  {
    public IPackable content;
    public Vector2 Position { get; set; }

    public float Width { get; set; }
    public float Height { get; set; }

    /// <summary>
    /// Sort key is half the perimeter, so a 2x3 container (5) sorts before a 4x4 one (8).
    /// </summary>
    public float Size { get { return Width + Height; } }

    public BoxContainer(Vector2 position, float width, float height)
    {
      this.Position = position;
      Width = width;
      Height = height;
      content = null;
    }

    /// <summary>
    /// Orders by Size ascending, so sorting the free list puts the smallest containers first and
    /// Pack tries them in that order.
    /// </summary>
    public int CompareTo(object obj)
    {
      var container = (BoxContainer) obj;
      if (container == null)
        return 0;
      if (container.Size > Size)
        return -1;
      else if (container.Size < Size)
        return 1;
      else
        return 0;
    }

    public void Draw(Texture2D texture, IPacker parent)
    {
      // Converts packing units to pixels through RootSize; the clamps below cut off any part past
      // the root square, e.g. root 10, x 8 and width 5 draws width 2.
      var position = this.Position / parent.RootSize * texture.width;

      var width = Width;
      var height = Height;

      if (parent.RootSize < Position.x + width)
      {
        width = parent.RootSize - Position.x;
      }
      if (parent.RootSize < Position.y + height)
      {
        height = parent.RootSize - Position.y;
      }

      var dims = new Vector2(width, height);

      var packedSize = dims / parent.RootSize * texture.width;
      texture.DrawBox(position, packedSize, Color.blue, Color.black);
    }

    /// <summary>
    /// The strip along x is only as tall as the item, while the band along y spans the full width.
    /// E.g. a 10x10 container at the origin taking a 3x4 item yields a 7x4 strip at (3,0) and a
    /// 10x6 band at (0,4), then shrinks itself to 3x4.
    /// </summary>
    public void Insert(IPackable packable, ref List<IContainer> containers)
    {
      content = packable;
      var widthCont = new BoxContainer(Position + new Vector2(packable.Size.x, 0), Width - packable.Size.x, packable.Size.y);
      var heightCont = new BoxContainer(Position + new Vector2(0, packable.Size.y), Width, Height - packable.Size.y);
      containers.Add(widthCont);
      containers.Add(heightCont);
      Width = packable.Size.x;
      Height = packable.Size.y;
    }

    /// <summary>
    /// Scales position and size by the same factor so the layout stays proportional when the root
    /// changes.
    /// </summary>
    public void Resize(float fraction)
    {
      Width *= fraction;
      Height *= fraction;
      Position *= fraction;
    }

    public void Apply()
    {
      // Only containers that received an item pass a placement on.
      if (content == null)
        return;

      content.Pack(this.Position, new Vector2(Width, Height));
    }
  }

  public class BoxPacker : IPacker
  {
    public float RootSize { get; private set; }

    private List<IContainer> containers = new List<IContainer>();
    private List<IContainer> packed = new List<IContainer>();

    public void Pack(List<IPackable> packables, float rootSize)
    {
      // Items are sorted by their own comparison before placement, and that order decides which
      // items get first pick of the space.
      packables.Sort();
      containers.Clear();
      packed.Clear();

      // Starts with a single free container covering the whole root square.
      containers.Add(new BoxContainer(Vector2.zero, rootSize, rootSize));
      RootSize = rootSize;

      for (int i = 0; i < packables.Count; i++)
      {
        var packable = packables[i];
        // First fit: the first free container that fits, which is the smallest after sorting,
        // wins. An item that fits nowhere is skipped.
        for (int j = 0; j < containers.Count; j++)
        {
          var container = containers[j];
          if (CanFit(packable, container))
          {
            container.Insert(packable, ref containers);
            // Insert has already appended the two leftover containers, so the used one is removed
            // and the loop breaks before iterating further.
            containers.Remove(container);
            packed.Add(container);
            break;
          }
        }
        // Re-sorting restores smallest-first order after the new containers were appended at the
        // end.
        containers.Sort();
      }
    }

    private bool CanFit(IPackable packable, IContainer container)
    {
      // The small tolerance lets an item exactly the size of the container fit despite float
      // rounding.
      if (packable.Size.y > container.Height + 0.0001f)
        return false;

      if (packable.Size.x > container.Width + 0.0001f)
        return false;

      return true;
    }

    public void DebugDraw(Texture2D texture)
    {
      // Draws only the free containers that are left, not the packed ones.
      for (int i = 0; i < containers.Count; i++)
      {
        var container = containers[i];
        container.Draw(texture, this);
      }
    }

    public void Resize(float newRootSize)
    {
      // E.g. packed at root 512 and resized to 256, every filled container is scaled by 0.5.
      float diff = newRootSize / RootSize;
      for (int i = 0; i < packed.Count; i++)
      {
        var container = packed[i];
        container.Resize(diff);
      }
      RootSize = newRootSize;
    }

    public void Apply()
    {
      for (int i = 0; i < packed.Count; i++)
      {
        var container = packed[i];
        container.Apply();
        }
      }
    }
}
