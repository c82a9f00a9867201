/*
 * Builds sprites from an XML description and keeps them in a shared table keyed by integer id.
 * CreateSpritesFromFile works in three passes that must stay in this order. Surfaces go into
 * SurfaceCache first because animation constructors fetch their surface by id. Animations are then
 * built into a local table keyed by their string id, and sprites finally take animations from that
 * table by the text of their child nodes. GetSprite hands the same Sprite object to every caller,
 * so position and animation changes are shared.
 */
using System;
using System.Drawing;
using System.Xml;

namespace ExUAnimation
{
    /// <summary>
    /// Summary description for SpriteCache.
    /// </summary>
    public class SpriteCache
    {
        private static SpriteCache _spriteCache;
        private System.Collections.Hashtable _spriteArray = new System.Collections.Hashtable();


        //singleton implementation
        private SpriteCache()
        {
        }

        static public SpriteCache Cache
        {
            get
            {
                if (_spriteCache == null)
                {
                    _spriteCache = new SpriteCache();
                }
                return _spriteCache;
            }
        }

        public Sprite GetSprite(int spriteID)
        {
            // Returns null for an unknown id, since Hashtable yields null for a missing key.
            return (Sprite)_spriteArray[spriteID];
        }

        public void AddSprite(Sprite sprite, int id)
        {
            // Adding an id that is already present throws ArgumentException.
            _spriteArray.Add(id, sprite);
        }


        public void CreateSpritesFromFile(string fileName)
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            XmlNodeList spriteNodes = null;
            XmlNodeList surfaceNodes = null;
            XmlNodeList animationNodes = null;


            System.Collections.Hashtable animationArray = new System.Collections.Hashtable();

            //Alles dazuholen
            try
            {
                doc.Load(fileName);
                //
                //Create Surface
                //
                surfaceNodes = doc.GetElementsByTagName("surface");
                foreach (XmlNode node in surfaceNodes)
                {
                    // Surface file names are prefixed with DXUtil.MediaPath, while the fileName of
                    // this document is used as given.
                    SurfaceCache.Cache.CreateSurface(int.Parse(node.Attributes["id"].Value), DXUtil.MediaPath + node.Attributes["fileName"].Value);
                }

                //
                //Create IAnimations (StaticAnimation, StdAnimation)
                //


                animationNodes = doc.GetElementsByTagName("animation");
                foreach (XmlNode animNode in animationNodes)
                {
                    // Animation types other than static and standard are skipped; a standard
                    // animation needs transparent and speed attributes, while transparent is
                    // optional for static ones and defaults to false.
                    switch (animNode.Attributes["type"].Value)
                    {
                        case "static":
                            if (animNode.Attributes["transparent"] != null)
                            {
                                animationArray.Add(animNode.Attributes["id"].Value, new StaticAnimation(int.Parse(animNode.Attributes["surfaceId"].Value), Boolean.Parse(animNode.Attributes["transparent"].Value)));
                            }
                            else
                            {
                                animationArray.Add(animNode.Attributes["id"].Value, new StaticAnimation(int.Parse(animNode.Attributes["surfaceId"].Value)));
                            }
                            break;
                        case "standard":
                            //parse standard xml
                            animationArray.Add(animNode.Attributes["id"].Value, new StdAnimation(int.Parse(animNode.Attributes["surfaceId"].Value), int.Parse(animNode.Attributes["animationFrames"].Value), int.Parse(animNode.Attributes["rotationFrames"].Value), Boolean.Parse(animNode.Attributes["transparent"].Value)));
                            ((IAnimation)animationArray[animNode.Attributes["id"].Value]).SetSpeed(int.Parse(animNode.Attributes["speed"].Value));
                            break;
                    }
                }

                //
                //Create Sprites
                //


                spriteNodes = doc.GetElementsByTagName("sprite");
                foreach (XmlNode node in spriteNodes)
                {
                    Sprite sprite = null;
                    // A sprite without animation children is not created at all, and an animation
                    // id missing from the table is looked up as null and passed on unchanged.
                    if (node["animations"].ChildNodes.Count > 0)
                    {
                        sprite = new Sprite((IAnimation)animationArray[node["animations"].FirstChild.InnerText]);
                        for (int i = 1; i < node["animations"].ChildNodes.Count; i++)
                        {
                            sprite.AddAnimation((IAnimation)animationArray[node["animations"].ChildNodes[i].InnerText]);
                        }
                        if (node.Attributes["posX"] != null && node.Attributes["posY"] != null)
                        {
                            sprite.Position = new Point(int.Parse(node.Attributes["posX"].Value), int.Parse(node.Attributes["posY"].Value));
                        }
                        if (node.Attributes["hotSpotX"] != null && node.Attributes["hotSpotY"] != null)
                        {
                            sprite.HotSpot = new Size(int.Parse(node.Attributes["hotSpotX"].Value), int.Parse(node.Attributes["hotSpotY"].Value));
                        }
                        if (node.Attributes["orientation"] != null)
                        {
                            sprite.Orientation = int.Parse(node.Attributes["orientation"].Value);
                        }
                        // visible is required: a missing attribute makes the attribute lookup null
                        // and the access throws.
                        sprite.Visible = Boolean.Parse(node.Attributes["visible"].Value);

                        if (node.Attributes["run"] != null)
                        {
                            // Starts or stops only the first listed animation, which is still
                            // current at this point.
                            sprite.Run = Boolean.Parse(node.Attributes["run"].Value);
                        }

                        AddSprite(sprite, int.Parse(node.Attributes["id"].Value));
                    }
                }


            }
            catch (XmlException e)
            {
                // Only XML errors are rewrapped with the file name; bad attribute values and
                // missing attributes surface as their own exception types, and whatever was added
                // before the failure stays in the caches.
                throw new XmlException("SpriteCache: " + fileName + " is malformed!", e);
            }
        }
    }
}
