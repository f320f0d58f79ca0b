/*
 * Defines plain data holders for moves, skills, items, animations, monsters, maps and events, plus
 * XNA ContentTypeReader subclasses that rebuild each holder from a compiled content stream. Each
 * reader makes a new object, fills its properties through ContentReader calls in a fixed sequence
 * and returns it, ignoring the existingInstance argument. Because the stream carries no field
 * names, each reader's sequence and value types must match exactly how the values were written, or
 * every later value is read from the wrong bytes. MapData and EventData add Clone methods that
 * copy property values into a fresh instance, used wherever a separate copy is wanted.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace XMLContentShared
{
    #region MoveData Class
    /// <summary>
    /// Four text fields for a move, filled by MoveDataContentReader in the order name, animation,
    /// effect, sound; none is checked, so any may be null or empty if the stream held that.
    /// </summary>
    public class MoveData
    {
        #region Data
        // These are the data holding bins for each move
        private string _moveName;
        private string _moveAnimation;
        private string _moveEffect;
        private string _moveSound;
        #endregion

        #region Properties
        // you'll need one property for each field in your XML
        public string MoveName
        {
            get { return _moveName; }
            set { _moveName = value; }
        }
        public string MoveAnimation
        {
            get { return _moveAnimation; }
            set { _moveAnimation = value; }
        }
        public string MoveEffect
        {
            get { return _moveEffect; }
            set { _moveEffect = value; }
        }
        public string MoveSound
        {
            get { return _moveSound; }
            set { _moveSound = value; }
        }
        #endregion
    }
    #endregion

    /////////////////////////////////////////////////////////////////
    #region SkillData Class
    public class SkillData
    {
        #region Data
        // These are the data holding bins for each level up skill
        private string _name;
        /// <summary>
        /// Exposed through the property Type rather than a name matching the field, so code reading
        /// the content sees Type.
        /// </summary>
        private string _skillType;
        private string _desc;
        /// <summary>
        /// BattleOnly and Offensive are stored as strings, not booleans; SkillDataContentReader
        /// reads them with ReadString and keeps the text exactly as read.
        /// </summary>
        private string _battleOnly;
        private string _offensive;
        /// <summary>
        /// Cost and LevelReq are doubles and are read with ReadDouble, so changing either to an
        /// integer type would also require the stored data to hold that type.
        /// </summary>
        private double _cost;
        private double _levelReq;
        /// <summary>
        /// Filled by ReadObject&lt;Int32[]&gt; as the last value of a skill; the property hands out
        /// this same array, so a caller that changes an element changes this SkillData too.
        /// </summary>
        private Int32[] _affectedStats;
        #endregion

        #region Properties
        // you'll need one property for each field in your XML
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        public string Type
        {
            get { return _skillType; }
            set { _skillType = value; }
        }
        public string Desc
        {
            get { return _desc; }
            set { _desc = value; }
        }
        public string BattleOnly
        {
            get { return _battleOnly; }
            set { _battleOnly = value; }
        }
        public string Offensive
        {
            get { return _offensive; }
            set { _offensive = value; }
        }
        public double Cost
        {
            get { return _cost; }
            set { _cost = value; }
        }
        public double LevelReq
        {
            get { return _levelReq; }
            set { _levelReq = value; }
        }
        /// <summary>
        /// Returns the stored array reference, not a copy.
        /// </summary>
        public Int32[] AffectedStats
        {
            get { return _affectedStats; }
            set { _affectedStats = value; }
        }
        #endregion
    }
    #endregion

    /////////////////////////////////////////////////////////////////
    #region ItemData Class
    public class ItemData
    {
        #region Data
        // These are the data holding bins for each item
        private string itemName;
        private string itemDesc;
        private string itemType;
        private string equipType;
        /// <summary>
        /// Cost is a double, read with ReadDouble after the four strings of an item.
        /// </summary>
        private double itemCost;
        /// <summary>
        /// Stat values for an item, read as a whole Int32 array by ReadObject; shared by reference
        /// through ItemStats like the other array properties here.
        /// </summary>
        private Int32[] itemStats;
        #endregion

        #region Properties
        // you'll need one property for each field in your XML
        public string ItemName
        {
            get { return itemName; }
            set { itemName = value; }
        }
        public string ItemDesc
        {
            get { return itemDesc; }
            set { itemDesc = value; }
        }
        public string ItemType
        {
            get { return itemType; }
            set { itemType = value; }
        }
        public string EquipType
        {
            get { return equipType; }
            set { equipType = value; }
        }
        public double ItemCost
        {
            get { return itemCost; }
            set { itemCost = value; }
        }
        public Int32[] ItemStats
        {
            get { return itemStats; }
            set { itemStats = value; }
        }
        #endregion
    }
    #endregion

    /////////////////////////////////////////////////////////////////
    #region AnimationData Class
    public class AnimationData
    {
        #region Data
        // These are the data holding bins for each animation
        private string _name;
        /// <summary>
        /// A frame count held as a double, matching the ReadDouble call in
        /// AnimationDataContentReader; callers needing an integer count must convert it.
        /// </summary>
        private double _numFrames;
        #endregion

        #region Properties
        // you'll need one property for each field in your XML
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        public double NumFrames
        {
            get { return _numFrames; }
            set { _numFrames = value; }
        }
        #endregion
    }
    #endregion
    /////////////////////////////////////////////////////////////////

    #region EventDataContentReader
    public class EventDataContentReader : ContentTypeReader<EventData>
    {
        /// <summary>
        /// Reads an event as a double index, a string command list and a double repeat value, in
        /// that order, into a new EventData; the existingInstance argument is never used, so every
        /// load yields a separate object.
        /// </summary>
        protected override EventData Read(ContentReader input, EventData existingInstance)
        {
            EventData eventData = new EventData();
            eventData.EventIndex = input.ReadDouble();
            eventData.CommandList = input.ReadString();
            eventData.Repeatable = input.ReadDouble();
            return eventData;
        }
    }
    #endregion


    #region MonsterData Class
    public class MonsterData
    {
        #region Data
        // These are the data holding bins for each monster
        private string _monsterName;
        /// <summary>
        /// Animated is a double rather than a flag, read with ReadDouble right after the monster
        /// name.
        /// </summary>
        private double _animated;
        private string _battleMap;
        private string _dropData;
        private string _attackData;
        /// <summary>
        /// The eight doubles from level through stamina are read back to back in the order declared
        /// here, so inserting a new stat anywhere means updating the reader at the same position.
        /// </summary>
        private double _level;
        private double _maxHP;
        private double _maxMP;
        private double _str;
        private double _def;
        private double _matk;
        private double _speed;
        private double _stam;
        #endregion

        #region Properties
        // you'll need one property for each field in your XML
        public string MonsterName
        {
            get { return _monsterName; }
            set { _monsterName = value; }
        }
        public Double Animated
        {
            get { return _animated; }
            set { _animated = value; }
        }
        public string BattleMap
        {
            get { return _battleMap; }
            set { _battleMap = value; }
        }
        public string DropData
        {
            get { return _dropData; }
            set { _dropData = value; }
        }
        public string AttackData
        {
            get { return _attackData; }
            set { _attackData = value; }
        }
        public Double Level
        {
            get { return _level; }
            set { _level = value; }
        }
        public Double MaxHP
        {
            get { return _maxHP; }
            set { _maxHP = value; }
        }
        public Double MaxMP
        {
            get { return _maxMP; }
            set { _maxMP = value; }
        }
        public Double Str
        {
            get { return _str; }
            set { _str = value; }
        }
        public Double Def
        {
            get { return _def; }
            set { _def = value; }
        }
        public Double MATK
        {
            get { return _matk; }
            set { _matk = value; }
        }
        public Double Speed
        {
            get { return _speed; }
            set { _speed = value; }
        }
        public Double Stam
        {
            get { return _stam; }
            set { _stam = value; }
        }
        #endregion
    }
    #endregion

    #region MonsterDataContentReader
    public class MonsterDataContentReader : ContentTypeReader<MonsterData>
    {
        /// <summary>
        /// Performs thirteen reads: the name, the Animated double, three strings for battle map,
        /// drops and attacks, then eight doubles for level, max HP, max MP, Str, Def, MATK, Speed
        /// and Stam; swapping two adjacent doubles would still load without error but with the
        /// values exchanged.
        /// </summary>
        protected override MonsterData Read(ContentReader input,
          MonsterData existingInstance)
        {
            MonsterData monsterData = new MonsterData();
            monsterData.MonsterName = input.ReadString();
            monsterData.Animated = input.ReadDouble();
            monsterData.BattleMap = input.ReadString();
            monsterData.DropData = input.ReadString();
            monsterData.AttackData = input.ReadString();
            monsterData.Level = input.ReadDouble();
            monsterData.MaxHP = input.ReadDouble();
            monsterData.MaxMP = input.ReadDouble();
            monsterData.Str = input.ReadDouble();
            monsterData.Def = input.ReadDouble();
            monsterData.MATK = input.ReadDouble();
            monsterData.Speed = input.ReadDouble();
            monsterData.Stam = input.ReadDouble();
            return monsterData;
            }
    }
    #endregion

    #region SkillDataContentReader
    public class SkillDataContentReader : ContentTypeReader<SkillData>
    {
        protected override SkillData Read(ContentReader input,
          SkillData existingInstance)
        {
            // A new SkillData is built each time; existingInstance is ignored here as in every
            // reader in this file.
            SkillData skillData = new SkillData();
            skillData.Name = input.ReadString();
            skillData.Type = input.ReadString();
            skillData.Desc = input.ReadString();
            skillData.BattleOnly = input.ReadString();
            skillData.Offensive = input.ReadString();
            skillData.Cost = input.ReadDouble();
            skillData.LevelReq = input.ReadDouble();
            // ReadObject reads a nested object through whichever reader is registered for Int32
            // arrays, unlike the direct ReadString and ReadDouble calls above.
            skillData.AffectedStats = input.ReadObject<Int32[]>();
            return skillData;
        }
    }
    #endregion

    #region MapDataContentReader
    public class MapDataContentReader : ContentTypeReader<MapData>
    {
        /// <summary>
        /// The longest reader, with twenty reads; its sequence does not follow the field
        /// declarations, since SpriteDialogue is read after SpritePosition and SpriteRandWalk, and
        /// SpriteEvent comes last, so edits must follow this reader's sequence rather than the
        /// class layout.
        /// </summary>
        protected override MapData Read(ContentReader input,
          MapData existingInstance)
        {
            MapData mapData = new MapData();
            mapData.MapName = input.ReadString();
            // Three layer arrays are read in a row as Int32 arrays, base layer first, then
            // LayerArray, then PortalLayer.
            mapData.BaseLayer = input.ReadObject<Int32[]>();
            mapData.LayerArray = input.ReadObject<Int32[]>();
            mapData.PortalLayer = input.ReadObject<Int32[]>();
            mapData.AllowScrolling = input.ReadDouble();
            // NextMap takes four floats via ReadVector4, and each of the five start points takes
            // two floats via ReadVector2, in left, right, top, bottom, portal order.
            mapData.NextMap = input.ReadVector4();
            mapData.StartLeft = input.ReadVector2();
            mapData.StartRight = input.ReadVector2();
            mapData.StartTop = input.ReadVector2();
            mapData.StartBottom = input.ReadVector2();
            mapData.StartPortal = input.ReadVector2();
            // Five strings follow the vectors: tile set, music, battle map, sprite name and sprite
            // direction.
            mapData.TileSet = input.ReadString();
            mapData.MapMusic = input.ReadString();
            mapData.BattleMap = input.ReadString();
            mapData.SpriteName = input.ReadString();
            mapData.SpriteDirection = input.ReadString();
            mapData.SpritePosition = input.ReadObject<Int32[]>();
            mapData.SpriteRandWalk = input.ReadObject<Int32[]>();
            mapData.SpriteDialogue = input.ReadString();
            mapData.SpriteEvent = input.ReadObject<Int32[]>();
            return mapData;
        }
    }
    #endregion

    #region MapData Class
    /// <summary>
    /// Map description combining tile layers, scrolling and transition data, the five start
    /// positions, asset names and one set of sprite settings; instances come from
    /// MapDataContentReader or from Clone.
    /// </summary>
    public class MapData
    {
        #region Data
        // These are the data holding bins for each map
        private string _mapName;
        /// <summary>
        /// The layers are flat Int32 arrays; nothing here records their width or height, so any
        /// indexing into them happens outside this class.
        /// </summary>
        private Int32[] baseLayer;
        private Int32[] layerArray;
        private Int32[] portalLayer;
        /// <summary>
        /// AllowScrolling is a double rather than a boolean, read with ReadDouble.
        /// </summary>
        private double _allowScrolling;
        /// <summary>
        /// Vector4 and Vector2 are structs, so these fields hold their own copies and assigning
        /// them through the properties copies the values.
        /// </summary>
        private Vector4 nextMap;
        private Vector2 startLeft;
        private Vector2 startRight;
        private Vector2 startTop;
        private Vector2 startBottom;
        private Vector2 startPortal;
        private string tileset;
        private string mapMusic;
        private string battleMap;
        private string spriteName;
        private string spriteDirection;
        private string spriteDialogue;
        /// <summary>
        /// Sprite position, random-walk and event data are Int32 arrays, while sprite dialogue is a
        /// single string.
        /// </summary>
        private Int32[] spritePosition;
        private Int32[] spriteRandWalk;
        private Int32[] spriteEvent;
        #endregion

        #region Properties
        // you'll need one property for each field in your XML
        public string MapName
        {
            get { return _mapName; }
            set { _mapName = value; }
        }
        public Int32[] BaseLayer
        {
            get { return baseLayer; }
            set { baseLayer = value; }
        }
        public Int32[] LayerArray
        {
            get { return layerArray; }
            set { layerArray = value; }
        }
        public Int32[] PortalLayer
        {
            get { return portalLayer; }
            set { portalLayer = value; }
        }
        public double AllowScrolling
        {
            get { return _allowScrolling; }
            set { _allowScrolling = value; }
        }
        public Vector4 NextMap
        {
            get { return nextMap; }
            set { nextMap = value; }
        }
        public Vector2 StartLeft
        {
            get { return startLeft; }
            set { startLeft = value; }
        }
        public Vector2 StartRight
        {
            get { return startRight; }
            set { startRight = value; }
        }
        public Vector2 StartTop
        {
            get { return startTop; }
            set { startTop = value; }
        }
        public Vector2 StartBottom
        {
            get { return startBottom; }
            set { startBottom = value; }
        }
        public Vector2 StartPortal
        {
            get { return startPortal; }
            set { startPortal = value; }
        }
        public string TileSet
        {
            get { return tileset; }
            set { tileset = value; }
        }
        public string MapMusic
        {
            get { return mapMusic; }
            set { mapMusic = value; }
        }
        public string BattleMap
        {
            get { return battleMap; }
            set { battleMap = value; }
        }
        public string SpriteName
        {
            get { return spriteName; }
            set { spriteName = value; }
        }
        public string SpriteDirection
        {
            get { return spriteDirection; }
            set { spriteDirection = value; }
        }
        public Int32[] SpritePosition
        {
            get { return spritePosition; }
            set { spritePosition = value; }
        }
        public Int32[] SpriteRandWalk
        {
            get { return spriteRandWalk; }
            set { spriteRandWalk = value; }
        }
        public string SpriteDialogue
        {
            get { return spriteDialogue; }
            set { spriteDialogue = value; }
        }
        public Int32[] SpriteEvent
        {
            get { return spriteEvent; }
            set { spriteEvent = value; }
        }
        #endregion
        #region Methods

        /// <summary>
        /// Builds a new MapData by assigning every property, giving a shallow copy: strings and
        /// vectors end up independent in practice, since strings are immutable and vectors are
        /// copied by value, but the five Int32 arrays are shared with the original.
        /// </summary>
        public MapData Clone()
        {
            MapData cloneData = new MapData();

            cloneData.MapName = MapName;                                
            // BaseLayer, LayerArray, PortalLayer and the sprite arrays are copied by reference, so
            // changing a tile value in the clone's BaseLayer also changes it in the original;
            // replacing a whole array on the clone does not.
            cloneData.BaseLayer = BaseLayer;                            
            cloneData.LayerArray = LayerArray;
            cloneData.PortalLayer = PortalLayer;
            cloneData.AllowScrolling = AllowScrolling;
            cloneData.NextMap = NextMap;
            // Start points are assigned top, right, left, bottom, unlike the reader's order; each
            // assignment is independent, so the order has no effect.
            cloneData.StartTop = StartTop;
            cloneData.StartRight = StartRight;
            cloneData.StartLeft = StartLeft;
            cloneData.StartBottom = StartBottom;
            cloneData.StartPortal = StartPortal;
            // Strings are shared, but since they cannot be modified, assigning a new string to
            // either object leaves the other unchanged.
            cloneData.TileSet = TileSet;                                
            cloneData.MapMusic = MapMusic;
            cloneData.BattleMap = BattleMap;
            cloneData.SpriteName = SpriteName;
            cloneData.SpriteDirection = SpriteDirection;
            cloneData.SpritePosition = SpritePosition;
            cloneData.SpriteRandWalk = SpriteRandWalk;
            cloneData.SpriteDialogue = SpriteDialogue;
            cloneData.SpriteEvent = SpriteEvent;
            
            // The returned object is a new instance, so replacing a property on it does not touch
            // the original MapData.
            return cloneData;
        }

        #endregion
    }
    #endregion

    /////////////////////////////////////////////////////////////////
    #region EventData Class
    public class EventData
    {
        #region Data
        // These are the data holding bins for each event
        private string commandList;
        /// <summary>
        /// The event index is a double, read with ReadDouble, and exposed as EventIndex.
        /// </summary>
        private double index;
        /// <summary>
        /// Repeatable is a double rather than a boolean, matching the third value the event reader
        /// takes from the stream.
        /// </summary>
        private double repeatable;
        #endregion

        #region Properties
        // you'll need one property for each field in your XML
        public double EventIndex
        {
            get { return index; }
            set { index = value; }
        }
        public string CommandList
        {
            get { return commandList; }
            set { commandList = value; }
        }
        public double Repeatable
        {
            get { return repeatable; }
            set { repeatable = value; }
        }
        #endregion
        /// <summary>
        /// Copies the index, command list and repeat value into a new EventData; all three are
        /// doubles or an immutable string, so later changes to either object's properties do not
        /// affect the other.
        /// </summary>
        public EventData Clone()
        {
            EventData cloneData = new EventData();

            cloneData.EventIndex = EventIndex;
            cloneData.CommandList = CommandList;
            cloneData.Repeatable = Repeatable;

            return cloneData;
        }
    }
    #endregion

    #region AnimationDataContentReader
    public class AnimationDataContentReader : ContentTypeReader<AnimationData>
    {
        /// <summary>
        /// Reads a string name and then a double frame count, matching AnimationData's two fields
        /// in declaration order.
        /// </summary>
        protected override AnimationData Read(ContentReader input,
                                                AnimationData existingInstance)
        {
            AnimationData animationData = new AnimationData();
            animationData.Name = input.ReadString();
            animationData.NumFrames = input.ReadDouble(); 
            return animationData;
        }
    }
    #endregion

    #region MoveDataContentReader
    public class MoveDataContentReader : ContentTypeReader<MoveData>
    {
        /// <summary>
        /// Reads exactly four strings in MoveData's declaration order; any added field must be read
        /// at the same position it was written.
        /// </summary>
        protected override MoveData Read(ContentReader input,
        MoveData existingInstance)
        {
            MoveData moveData = new MoveData();
            moveData.MoveName = input.ReadString();
            moveData.MoveAnimation = input.ReadString();
            moveData.MoveEffect = input.ReadString();
            moveData.MoveSound = input.ReadString();
            return moveData;
        }
    }
    #endregion

    #region ItemDataContentReader
    public class ItemDataContentReader : ContentTypeReader<ItemData>
    {
        /// <summary>
        /// Reads four strings, then a double cost, then the stat array through ReadObject,
        /// mirroring ItemData's field order; a new ItemData is returned each time and
        /// existingInstance is ignored.
        /// </summary>
        protected override ItemData Read(ContentReader input,
          ItemData existingInstance)
        {
            ItemData itemData = new ItemData();
            itemData.ItemName = input.ReadString();
            itemData.ItemDesc = input.ReadString();
            itemData.ItemType = input.ReadString();
            itemData.EquipType = input.ReadString();
            itemData.ItemCost = input.ReadDouble();
            // The stat array is the last value of an item, so nothing after it in this reader
            // depends on its length.
            itemData.ItemStats = input.ReadObject<Int32[]>();
            return itemData;
        }
    }
    #endregion
}
