/*
 * Holds one lithology layer: a top depth, a height, a name and a texture given either as a
 * BitmapImage or an ImageSource. Bottom is derived from top plus height, and SetBottom changes
 * only the height. It also holds the materials of the drawn layer, which SetOpacity and
 * SetBorderColor adjust afterwards.
 */
using System;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using _3DTools;
using System.Windows;
using System.Windows.Media.Effects;
using System.Windows.Controls;


namespace W3DControl
{
  public class LayLith
  {
    private double _depth;
    private double _height;
    private string _NameLith = "NoName";
    public double ThkLayWall= 250;
    public double OpacityLith = -1;
    public Brush BrushTextLay = new SolidColorBrush(Colors.Blue);

    public bool viewonlydepth = false;

    public DiffuseMaterial GMaterial;
    public DiffuseMaterial BMaterial;
    public DiffuseMaterial LMaterial;
    
    public BitmapImage _bmiTexture=null;
    public ImageSource _bmiTextureIS = null;

    public LayLith(double depth, double height, string name, BitmapImage Texture)
    {
      _depth = depth;
      _height = height;
      _NameLith = name;
      _bmiTexture = Texture;
    }
    public LayLith(double depth, double height, string name, ImageSource ISTexture)
    {
      _depth = depth;
      _height = height;
      _NameLith = name;
      _bmiTexture = null;
      _bmiTextureIS = ISTexture;
    }
    public string Name { get { return _NameLith; } set { _NameLith = value; } }
    public double Top { get { return this._depth; } }
    /// <summary>
    /// With depth 100 and height 50, Bottom is 150; SetBottom(120) then leaves Top at 100 and makes
    /// the height 20.
    /// </summary>
    public double Bottom { get { return this._depth + this._height; } }
    public void SetBottom(double aValue) { this._height = aValue - this._depth; }
    public double Height {get { return Math.Abs(this.Bottom - this.Top); } }

    /// <summary>
    /// Any positive value restores Liths.DefOpacity, and 0 or less is applied as given. The text
    /// brush follows the border material. Returns early while GMaterial is null, but BMaterial must
    /// then be set as well.
    /// </summary>
    public void SetOpacity(double invisible)
    {
      if (GMaterial == null)
        return;
      double opacity = invisible > 0 ? Liths.DefOpacity : invisible;
      BMaterial.Brush.Opacity=GMaterial.Brush.Opacity= opacity;
      BrushTextLay.Opacity = BMaterial.Brush.Opacity;
    }
        
    /// <summary>
    /// Replaces the border material's brush and resets its opacity to Liths.DefOpacity; BMaterial
    /// must already be set.
    /// </summary>
    public void SetBorderColor(Color bordercolor)
    {
      BMaterial.Brush = new SolidColorBrush(bordercolor);
      BMaterial.Brush.Opacity = Liths.DefOpacity;
    }
  }
}
