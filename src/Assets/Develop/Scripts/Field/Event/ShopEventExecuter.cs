/*
 * Runs a shop event: Execute builds a paged menu of the offered items and publishes it through
 * OnStarthShop, Buy spends fragments on a chosen item, and OnUpdateFragment and OnEnd report the
 * new fragment count and the end of the shop. Initialize must be called before Execute, since the
 * menu generator and the player data come from it. EventData keeps the current shop so Buy can map
 * a menu index to an item id.
 */
using System;
using Menu;
using UniRx;
using UnityEngine;

namespace Field.Event
{
    /// <summary>
    /// ショップを開き、フラグメントで商品を買わせる
    /// </summary>
    public class ShopEventExecuter : MonoBehaviour
    {
        [SerializeField] private MasterItemDatabaseReader databaseReader;

        /// <summary>
        /// Six items per page; Execute derives the page count from this.
        /// </summary>
        private const int RowsPerPage = 6;
        private MenuGenerator menuGenerator;
        private PlayerFieldData playerFieldData;

        private Subject<BaseMenu> startShopSubject = new Subject<BaseMenu>();
        private Subject<int> updateFragmentSubject = new Subject<int>();
        private Subject<Unit> endSubject = new Subject<Unit>();

        public IObservable<BaseMenu> OnStarthShop => startShopSubject;
        public IObservable<int> OnUpdateFragment => updateFragmentSubject;
        public IObservable<Unit> OnEnd => endSubject;

        public ShopEventData EventData { get; private set; }

        public void Initialize(MenuGenerator menuGenerator, PlayerFieldData playerFieldData)
        {
            this.menuGenerator = menuGenerator;
            this.playerFieldData = playerFieldData;
        }

        public void Execute(ShopEventData data)
        {
            EventData = data;
            var count = data.ProductItemIds.Length;
            // The page count is the ceiling of count / RowsPerPage: 13 items give 13 / 6 + 1 = 3
            // pages, 12 give 2, and none give 0. Buy is passed an item index, and the lambda
            // raises OnEnd.
            var menu = menuGenerator.GenerateCloseByCancelMenu(count % RowsPerPage == 0 ? count / RowsPerPage : count / RowsPerPage + 1, RowsPerPage,
                Buy, null, () => endSubject.OnNext(Unit.Default), null, count);
            // The built menu is passed to the subscribers.
            startShopSubject.OnNext(menu);
        }

        /// <summary>
        /// フラグメントが足りれば買う
        /// </summary>
        private void Buy(int index)
        {
            // index must lie within ProductItemIds of the current EventData.
            var itemId = EventData.ProductItemIds[index];
            var cost = databaseReader.Read(itemId).BaseData.FragmentCost;
            var fragmentContainer = playerFieldData.FragmentContainer;
            // With too few fragments nothing changes and no event is raised; an amount equal to
            // the cost is enough.
            if (fragmentContainer.Value < cost) return;

            // Fragments are removed before the item is stored: 50 fragments and a cost of 30 leave
            // 20, the value OnUpdateFragment carries.
            fragmentContainer.Remove(cost);
            playerFieldData.ItemContainer.StoreItem(new ItemInfo(itemId, 1));
            updateFragmentSubject.OnNext(fragmentContainer.Value);
        }
    }
}
