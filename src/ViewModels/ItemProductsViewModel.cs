/*
 * Backs a points shop. It loads the purchasable items and the user's remaining points once at
 * construction, keeps a cart of copies of those items, and submits the cart as one transaction.
 * AddItem and RemoveItem change CartItems and then call UpdateCart, which recomputes the item
 * count, the points left after the cart, and whether saving is enabled. RemainingPoints keeps the
 * server figure, while RemainingPointsCalculated holds the projected balance. Buy reads the cart
 * but does not clear it.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Pelberia.Mobile.Models;
using Syncfusion.DataSource.Extensions;

namespace Pelberia.Mobile.ViewModels
{
    public class ItemProductsViewModel : BaseViewModel
    {
        private bool isRunning;

        private int itemCartCount;

        private List<TransactionPointTypeModel> itemProducts;

        private int remainingPoints;

        private bool saveButtonEnabled;
        private int remainingPointsCalculated;

        public ItemProductsViewModel()
        {
            ItemProducts = App.DranoLixApiClient.GetItemProducts().Data.ToList();
            RemainingPoints = App.DranoLixApiClient.GetRemainingPointsFromCurrentUser().Data;
            // Starts equal to the server balance because the cart is empty.
            RemainingPointsCalculated = RemainingPoints;
            CartItems = new ObservableCollection<TransactionPointTypeModel>();
        }

        #region properties
        /// <summary>
        /// Plain auto-property without change notification; bindings follow the collection's own
        /// add and remove events.
        /// </summary>
        public ObservableCollection<TransactionPointTypeModel> CartItems { get; set; }

        public bool IsRunning
        {
            get => isRunning;
            set
            {
                isRunning = value;
                NotifyPropertyChanged(nameof(IsRunning));
            }
        }

        public int ItemCartCount
        {
            get => itemCartCount;
            set
            {
                itemCartCount = value;
                NotifyPropertyChanged(nameof(ItemCartCount));
            }
        }

        public List<TransactionPointTypeModel> ItemProducts
        {
            get => itemProducts;
            set
            {
                itemProducts = value;
                NotifyPropertyChanged(nameof(ItemProducts));
            }
        }

        public int RemainingPointsCalculated
        {
            get => remainingPointsCalculated;
            set
            {
                remainingPointsCalculated = value;
                NotifyPropertyChanged(nameof(RemainingPointsCalculated));
            }
        }

        public int RemainingPoints
        {
            get => remainingPoints;
            set
            {
                remainingPoints = value;
                NotifyPropertyChanged(nameof(RemainingPoints));
            }
        }

        public bool SaveButtonEnabled
        {
            get => saveButtonEnabled;
            set
            {
                saveButtonEnabled = value;
                NotifyPropertyChanged(nameof(SaveButtonEnabled));
            }
        }
        #endregion properties

        #region methods
        public void AddItem(TransactionPointTypeModel item)
        {
            SaveButtonEnabled = true;
            // Cart entries are matched by Id, so adding the same product again raises its quantity
            // instead of adding a row.
            var itemIndex = CartItems.ToList().FindIndex(x => x.Id == item.Id);
            if (itemIndex == -1)
            {
                // A copy is stored with Quantity 0 so that the increment below works the same for
                // new and existing entries, and the ItemProducts objects themselves are not
                // modified.
                CartItems.Add(new TransactionPointTypeModel
                {
                    CategoryId = item.CategoryId,
                    Id = item.Id,
                    Points = item.Points,
                    Quantity = 0,
                    Description = item.Description,
                    Name = item.Name,
                    CategoryName = item.CategoryName,
                    ImagePath = item.ImagePath
                });
                itemIndex = CartItems.Count - 1;
            }

            CartItems[itemIndex].Quantity += 1;
            UpdateCart();
        }

        public void RemoveItem(int id)
        {
            // Removes the whole entry whatever its quantity; an unknown id leaves the cart
            // unchanged but still recomputes the totals.
            var itemIndex = CartItems.ToList().FindIndex(x => x.Id == id);
            if (itemIndex > -1)
            {
                CartItems.RemoveAt(itemIndex);
            }
            UpdateCart();
        }

        private void UpdateCart()
        {
            ItemCartCount = CartItems.Sum(x => x.Quantity);
            // Example: RemainingPoints 100 and a cart of 2 items at 20 plus 1 at 30 gives
            // ItemCartCount 3 and RemainingPointsCalculated 30. The subtraction is not clamped, so
            // a cart costing more than the balance gives a negative value.
            RemainingPointsCalculated = RemainingPoints - CartItems.Sum(x => x.Quantity * x.Points);
            SaveButtonEnabled = ItemCartCount > 0;
        }

        public bool Buy()
        {
            var transactionPoint = new TransactionPointsModel();
            transactionPoint.Username = App.CurrentUser.Username;
            transactionPoint.Details = new List<TransactionPointsDetailModel>();
            CartItems.ToList().ForEach(x =>
            {
                // Entries with zero quantity are left out; PointsSpent carries the unit price and
                // TransactionType the product Id.
                if (x.Quantity > 0)
                {
                    transactionPoint.Details.Add(new TransactionPointsDetailModel
                    {
                        PointsSpent = x.Points,
                        Quantity = x.Quantity,
                        TransactionType = x.Id
                    });
                }
            });
            var result = App.DranoLixApiClient.CreateTransactionPoints(transactionPoint);
            // Returns the API's Data flag as the outcome; the cart and balances are left as they
            // were.
            return result.Data;
        }
        #endregion methods
    }
}
