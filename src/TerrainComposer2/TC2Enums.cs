/*
 * Option enums for terrain generation inputs, noise types, shapes, image wrapping and editor
 * layout.
 */
namespace TerrainComposer2
{
    public enum BlurMode { Normal, Outward, Inward }

    public enum CellNoiseMode { Fast, Normal }

    public enum CollisionDirection { Up, Down }

    public enum CollisionMode { Height, Mask }

    public enum ColorSelectMode { Color, ColorRange }

    public enum ConvexityMode { Convex, Concave }

    public enum DropPosition { None, Top, Bottom, Left, Right, Center }

    public enum HorTextAlign { Left, Right, Center }

    public enum ImageWrapMode { Mirror, Repeat, Clamp }

    /// <summary>
    /// Distortion is declared last but has the value 3, and EdgeDetect has 4. Casts from int follow
    /// these values, not the declaration order.
    /// </summary>
    public enum InputCurrent { Blur = 0, Expand = 1, Shrink = 2, EdgeDetect = 4, Distortion = 3 }

    public enum InputFile { Image, RawImage }

    public enum InputKind { Terrain, Noise, Shape, File, Current, Portal }

    public enum InputNoise { Perlin, Billow, Ridged, Cell, IQ, Swiss, Jordan, Random }

    public enum InputPortal { Result, PortalList }

    public enum InputShape { Circle, Gradient, Rectangle, Constant }

    public enum InputTerrain { Height, Angle, Normal, Convexity, Splatmap, Collision }

    /// <summary>
    /// The value 5 matches the value that InputTerrain.Collision gets from its position.
    /// </summary>
    public enum InputTerrainHeight { Collision = 5 }
}
