using System.Collections.Generic;
using Pelsara.LaneRacers.Extensions;
using Pelsara.LaneRacers.Packing;
using UnityEngine;
using Packing = Pelsara.LaneRacers.Packing;

namespace Pelsara.LaneRacers.Packing
{
	/// <summary>
	/// Free space here is unbounded; overlap with placed items is checked by the packer, not by the
	/// container size.
	/// </summary>
	public class InfiniContainer : IContainer
	{
		public IPackable content;
		private float fraction;

		public Vector2 Position { get; set; }

		public float Width { get; set; }
		public float Height { get; set; }

		public float Size
		{
			get { return Width + Height; }
		}

		public InfiniContainer(Vector2 position, float width, float height)
		{
			Position = position;
			Width = width;
			Height = height;
			content = null;
		}

		public int CompareTo(object obj)
		{
			var container = (InfiniContainer) obj;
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
			var position = Position / parent.RootSize * texture.width;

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

		public void Insert(IPackable packable, ref List<IContainer> containers)
		{
			content = packable;
			Width = packable.Size.x;
			Height = packable.Size.y;

			// New free corners sit above and to the right of the placed item, each with unlimited
			// size.
			InfiniContainer topContainer = new InfiniContainer(Position + new Vector2(0, Height), float.MaxValue, float.MaxValue);
			InfiniContainer rightContainer = new InfiniContainer(Position + new Vector2(Width, 0), float.MaxValue, float.MaxValue);
			containers.Add(topContainer);
			containers.Add(rightContainer);
		}

		public void Resize(float fraction)
		{
			Width *= fraction;
			Height *= fraction;
			// Apply passes the scale factor as the size, so the packable gets its scale, not its
			// final dimensions. Unless Resize has run, fraction is zero.
			this.fraction = fraction;
			Position *= fraction;
		}

		public void Apply()
		{
			if (content == null)
			{
				return;
			}

			content.Pack(this.Position, new Vector2(fraction, fraction));
		}
	}

}

public class InfiniPacker : IPacker
{
  public float RootSize { get; private set; }
  List<Packing.IContainer> containers = new List<Packing.IContainer>();
  private List<Packing.IContainer> selection = new List<Packing.IContainer>();
  private List<Packing.IContainer> packed = new List<Packing.IContainer>();
  private float currentWidth;

  private float currentHeight;

  private void Reset()
  {
    containers.Clear();
    selection.Clear();
    packed.Clear();
    currentWidth = 0f;
    currentHeight = 0f;
    // RootSize starts as a large placeholder for the first container; the rootSize argument to
    // Pack is ignored.
    RootSize = 10000f;
  }

  public void Pack(List<Packing.IPackable> packables, float rootSize)
  {
    Reset();

    containers.Add(new Packing.InfiniContainer(Vector2.zero, RootSize, RootSize));

    packables.Sort();

    for (int i = 0; i < packables.Count; i++)
    {
      var packable = packables[i];
      MakeWeightedSelection(packable);

      // Throws if no free corner avoided overlap, since selection would be empty.
      var container = SelectFinalContainer();

      // We need to determin what the maximum X and Y coords from all
      // our containers is so we know how far to resize all our objects
      currentWidth = Mathf.Max(container.Position.x + packable.Size.x, currentWidth);
      currentHeight = Mathf.Max(container.Position.y + packable.Size.y, currentHeight);

      container.Insert(packable, ref containers);
      containers.Remove(container);
      packed.Add(container);
    }

    // The final root is the larger extent, so the packed area fits in a square. An extent of 8
    // wide by 5 high gives a root of 8.
    RootSize = Mathf.Max(currentHeight, currentWidth);
  }

  private void MakeWeightedSelection(Packing.IPackable packable)
  {
    selection.Clear();
    float weight = float.MaxValue;
    for (int j = 0; j < containers.Count; j++)
    {
      var container = containers[j];
      var hasOverlap = DoesHaveOverlap(packable, container, packed);
      if (hasOverlap) continue;

      // We need to determin what the maximum X and Y coords from all
      // our containers and the new object. Then we can place the new object into the container that
      // minimizes the delta between the lowest and highest main axis so we aren't focusing on filling in just one axis leaving unused space in another
      var xMax = Mathf.Max(container.Position.x + packable.Size.x, currentWidth);
      var yMax = Mathf.Max(container.Position.y + packable.Size.y, currentHeight);

      // Minimize the delta between the object's bounds
      var delta = Mathf.Abs(xMax - yMax);

      // Also factor in the delta between the current maximum dimensions 
      var labmda = Mathf.Abs(delta - Mathf.Abs(currentWidth - currentHeight));

      // The weight is the x proximity and y proximity combined
      var newWeight = labmda + delta;

      // If we've found a container with an equal weight, use this container so we aren't always packing in the same 'zigzag' pattern. Add extra options.
      if (Mathf.Approximately(weight, newWeight))
      {
        selection.Add(container);
      }
      // If we've found a container with a lower weight, use that as our sole container option
      if (newWeight < weight)
      {
        selection.Clear();
        selection.Add(container);
        weight = newWeight;
      }
    }
  }

  private Packing.IContainer SelectFinalContainer()
  {
    // Ties go to the corner nearest the origin, which keeps the layout compact.
    IContainer container = selection[0];

    // Calculate the squared magnitude so we don't have to do a sqrt on all our values
    float minDistance = container.Position.sqrMagnitude;
    for (int i = 1; i < selection.Count; i++)
    {
      var currentContainer = selection[i];
      var distance = currentContainer.Position.sqrMagnitude;
      if (distance < minDistance)
      {
        container = currentContainer;
        minDistance = distance;
      }
    }
    return container;
  }

  private bool DoesHaveOverlap(Packing.IPackable packable, Packing.IContainer container, List<Packing.IContainer> others)
  {
    // Create a bounds for the object we are going to check if it has an overlap
    var diff1 = container.Position.x + packable.Size.x;
    var diff2 = container.Position.y + packable.Size.y;

    for (int j = 0; j < others.Count; j++)
    {
      var other = others[j];

      var otherDiff1 = other.Position.x + other.Width;
      var otherDiff2 = other.Position.y + other.Height;

      // If this object only touches the other object or is adjacent though, this is fine
      if (container.Position.x < otherDiff1 && diff1 > other.Position.x &&
        container.Position.y < otherDiff2 && diff2 > other.Position.y)
      {
        return true;
      }
    }
    return false;
  }

  public void Resize(float newRootSize)
  {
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

  public void DebugDraw(Texture2D texture)
  {
    for (int i = 0; i < containers.Count; i++)
    {
      var container = containers[i];
      container.Draw(texture, this);
    }
  }
}
