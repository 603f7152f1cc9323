/*
 * Asset mapping integer ids to background sprites set up in the inspector.
 */
using UnityEngine;
using System;
using System.Linq;

[CreateAssetMenu(fileName = "BackGroundData", menuName = "MasterData/BackGround")]
public class BackGroundDatabase : ScriptableObject
{
    [SerializeField]
    private BackGroundData[] datas;

    public Sprite Search(int id)
    {
        // First throws InvalidOperationException when no entry has the id, rather than returning a
        // default.
        return datas.First(data => data.Id == id).BackGround;
    }

    /// <summary>
    /// Nested and private, so entries are only reachable through Search.
    /// </summary>
    [Serializable]
    private class BackGroundData
    {
        [SerializeField]
        private int id;

        [SerializeField]
        private Sprite backGround;

        public int Id => id;

        public Sprite BackGround => backGround;
    }
}
