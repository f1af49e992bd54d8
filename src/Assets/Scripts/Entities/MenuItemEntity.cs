using Assets.Scripts.Helpers;
using System;
using UnityEngine;

namespace Assets.Scripts.Entities
{
    /// <summary>
    /// Menu item.
    /// </summary>
    public class MenuItemEntity
    {
        #region Constructor

        /// <summary>
        /// Initializes new instance of MenuItem class.
        /// </summary>
        /// <param name="gameObject">The gameObject.</param>
        public MenuItemEntity(GameObject gameObject)
        {
            if (gameObject == null)
            {
                throw new ArgumentNullException("gameObject");
            }
            
            // GameObject must be set before Position is read on the next line.
            GameObject = gameObject;
            // The position is captured once, here. Later moves do not change it.
            InitialPosition = Position;
            // -1 means no arcade level has been assigned.
            LevelIndex = -1;
        }

        #endregion
        
        #region Public Properties

        //=====================
        // GameObject
        //=====================
        /// <summary>
        /// Menu item game object.
        /// </summary>
        public GameObject GameObject { get; private set; }

        //=====================
        // InitialPosition
        //=====================
        /// <summary>
        /// Menu item initial position.
        /// </summary>
        public Vector3 InitialPosition { get; private set; }

        //=====================
        // Position
        //=====================
        /// <summary>
        /// Menu item position.
        /// </summary>
        public Vector3 Position
        {
            get
            {
                return GameObject.transform.position;
            }

            set
            {
                GameObject.transform.position = value;
            }
        }

        //=====================
        // LevelIndex
        //=====================
        /// <summary>
        /// Captain arcade zone level index.
        /// </summary>
        public int LevelIndex { get; set; }

        #endregion

        #region Public Methods

        //==============================
        // SetInitialPositionToPosition
        //==============================
        /// <summary>
        /// Copies initial menu item position.
        /// </summary>
        public void SetInitialPositionToPosition()
        {
            // Moves the item back to the position captured in the constructor.
            Position = InitialPosition;
        }

        #endregion
    }
}
