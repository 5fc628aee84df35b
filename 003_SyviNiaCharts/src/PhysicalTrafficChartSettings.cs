/*
 * Holds the display options of the physical traffic chart and carries them through ISerializable
 * and cloning. Every property setter stores its field and then calls Invalidate. Serialization
 * writes the base entries plus four named values, and the deserialization constructor reads them
 * back by name through the setters, so a stored image path reloads its bitmap. The image itself is
 * never serialized, only its path.
 */
using System;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization;

namespace SyviNia.Charts
{
	///<summary>Settings for PhysicalTrafficChart</summary>
  [Serializable]
  public class PhysicalTrafficChartSettings : RetoChartSettings, ISerializable
	{
    #region Properties
    bool showTextLabels = true;
    /// <summary>Shows text labels under nodes</summary>
    public bool ShowTextLabels{ get { return showTextLabels; } set { showTextLabels = value; Invalidate(); } }

    Color transparentColor = Color.Fuchsia; // most unused color for default
    /// <summary>Transparent color in background image</summary>
    public Color TransparentColor{ get { return transparentColor; } set { transparentColor = value; Invalidate(); } }

    /// <summary>
    /// Starts as a 1x1 bitmap rather than null, so BackgroundImage stays non-null until a caller
    /// sets it otherwise.
    /// </summary>
    Image backgroundImage = new Bitmap(1,1);
    /// <summary>Background image</summary>
    public Image BackgroundImage{ get { return backgroundImage; } set { backgroundImage = value; Invalidate(); } }

    bool showBackgroundImage;
    /// <summary>Shows background image</summary>
    public bool ShowBackgroundImage{ get { return showBackgroundImage; } set { showBackgroundImage = value; Invalidate(); } }

    string backgroundImageFile;
    /// <summary>Background image file</summary>
    public string BackgroundImageFile
    {
      get{ return backgroundImageFile; }
      set
      { 
        backgroundImageFile = value;
        // A null path, or a path to a missing file, leaves the previous image in place while the
        // path itself is still stored.
        if(backgroundImageFile != null)
          if(File.Exists(backgroundImageFile))
            BackgroundImage = new Bitmap(backgroundImageFile);
        
        Invalidate();
      }
    }
    #endregion

    /// <summary>initial settings are standard</summary>
    public PhysicalTrafficChartSettings()
		{
		}

    #region Serialization stuff
    /// <summary>deserialization constructor</summary>
    /// <param name="info">serialization information</param>
    /// <param name="context">desirialization stream</param>
    protected PhysicalTrafficChartSettings(SerializationInfo info, StreamingContext context) : base(info, context)
    {
      // Walks every entry, including those written by the base class; names not matched below fall
      // through to default and are ignored, so the order of entries does not matter.
      SerializationInfoEnumerator sie = info.GetEnumerator();
      while(sie.MoveNext())
      {
        SerializationEntry se = sie.Current;
        switch (se.Name)
        {
          case "ShowTextLabels": ShowTextLabels = (bool)se.Value; break;
          case "ShowBackgroundImage": ShowBackgroundImage = (bool)se.Value; break;
          case "TransparentColor": TransparentColor = (Color)se.Value; break;
          case "BackgroundImageFile": BackgroundImageFile = (string)se.Value;
            break;
          default:
            break;
        }
      }
    }


    /// <summary>serializes the settings, requires full trust</summary>
    /// <param name="info">serialization information</param>
    /// <param name="context">serialization stream</param>
    public new void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      // Base entries go first; the names added below must match the cases in the deserialization
      // constructor.
      base.GetObjectData(info, context);

      info.AddValue("ShowTextLabels", ShowTextLabels);
      info.AddValue("ShowBackgroundImage", ShowBackgroundImage);
      info.AddValue("TransparentColor", TransparentColor);
      info.AddValue("BackgroundImageFile", BackgroundImageFile);
    }
    #endregion

    #region Cloning methods

    /// <summary>
    /// clones the object
    /// </summary>
    /// <returns>cloned form of this object</returns>
    public object Clone()
    {
        // The initializer runs the setters in order: BackgroundImage receives the same Image
        // reference, then BackgroundImageFile may replace it with a new bitmap loaded from that
        // path if the file exists.
        PhysicalTrafficChartSettings copy = new PhysicalTrafficChartSettings()
        {
            ShowTextLabels = showTextLabels,
            TransparentColor = transparentColor,
            BackgroundImage = backgroundImage,
            ShowBackgroundImage = showBackgroundImage,
            BackgroundImageFile = backgroundImageFile
        };
      return copy;
    }
    #endregion
  }
}
