/*
 * Handles in-app purchases through the billing plugin: it loads details for two product ids, buys
 * a product, and on a completed purchase either adds prompts to the game progress or turns ads off
 * in both the database layer and the ads manager. Each billing method connects first and
 * disconnects in a finally block, so the connection is closed on success, early return and
 * exception alike. Dependencies are resolved at construction, and the game progress's property
 * changes are raised again as this object's own; Dispose detaches that handler.
 */
using Plugin.InAppBilling;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using WordsGame.Ads;
using WordsGame.DataBase;
using WordsGame.Popups;
using Xamarin.Essentials;
using Xamarin.Forms;
using System.ComponentModel;
using WordsGame.Resource;
using System.Runtime.CompilerServices;
using WordsGame.Analytics;

namespace WordsGame.Game
{
	public class PurchaseManager : INotifyPropertyChanged, IDisposable
	{
		GameProgress _gameProgress;
		DbLayer _dbLayer;
		AdsManager _adsManager;
		private IEnumerable<InAppBillingProduct> _productsDetails;
		private readonly IFirebaseAnalyticsService _firebaseAnalyticsService;

		public PurchaseManager()
		{
			_gameProgress = TinyIoC.TinyIoCContainer.Current.Resolve<GameProgress>();
			// The game progress's event holds a reference to this manager until Dispose removes
			// the handler.
			_gameProgress.PropertyChanged += _gameProgress_PropertyChanged;

			_dbLayer = TinyIoC.TinyIoCContainer.Current.Resolve<DbLayer>();
			_adsManager = TinyIoC.TinyIoCContainer.Current.Resolve<AdsManager>();
			_firebaseAnalyticsService = DependencyService.Get<IFirebaseAnalyticsService>();
		}

		/// <summary>
		/// When connecting fails or anything throws, the stored details are left as they were, so
		/// GetProducts returns null until a load succeeds.
		/// </summary>
		public async Task GetProductDetailsAsync()
		{
			var billing = CrossInAppBilling.Current;
			
			try
			{
				string[] productIds = { "10_prompts", "100_prompts" };

				var connected = await billing.ConnectAsync();

				if (!connected)
				{
					return;
				}

				var itemInfo = await billing.GetProductInfoAsync(ItemType.InAppPurchase, productIds);

				foreach (var s in itemInfo)
				{
				}

				_productsDetails = itemInfo;
			}
			catch (InAppBillingPurchaseException)
			{
				return;
			}
			catch (Exception)
			{
				return;
			}
			finally
			{
				await billing.DisconnectAsync();
			}
		}

		public IEnumerable<InAppBillingProduct> GetProducts()
		{
			return _productsDetails;
		}

		/// <summary>
		/// Reports only whether billing is supported and a connection opens; nothing is bought
		/// here.
		/// </summary>
		public async Task<bool> MakePurchase()
		{
			if (!CrossInAppBilling.IsSupported)
				return false;

			var billing = CrossInAppBilling.Current;
			try
			{
				var success = await billing.ConnectAsync();

				if (!success)
					return false;

				return true;
			}
			finally
			{
				await billing.DisconnectAsync();
			}
		}

		/// <summary>
		/// Returns true only when the state is Purchased and either the device runs iOS or
		/// consumption succeeds. The reward is granted before consumption, so a false from a failed
		/// consume still leaves it applied; for example, a purchase made with promptsAmount 100
		/// adds 100 prompts first.
		/// </summary>
		public async Task<bool> PurchaseItem(string productId, int promptsAmount, IInAppBillingVerifyPurchase payload = null, bool isDisableAdsPurchase = false)
		{
			var billing = CrossInAppBilling.Current;
			try
			{
				var connected = await billing.ConnectAsync();
				if (!connected)
				{
					//Couldn't connect
					return false;
				}

				//try to purchase item
				var purchase = await billing.PurchaseAsync(productId, Plugin.InAppBilling.ItemType.InAppPurchase, null, null, null);

				//possibility that a null came through.
				if (purchase == null)
				{
					return false;
				}

				if (purchase.State == PurchaseState.Purchased)
				{
					//add prompts
					if (!isDisableAdsPurchase)
					{
						_gameProgress.AddPrompts(promptsAmount);
						_firebaseAnalyticsService?.LogItemPurchased(promptsAmount, _gameProgress.Prompts);
					}
					else
					{
						//disable ads
						_dbLayer.UpdateIsAdsDisabled(true);
						_adsManager.IsAdsDisabled = true;
						_firebaseAnalyticsService?.LogItemPurchased(44, _gameProgress.Prompts);
					}

					// If we are on iOS we are done, else acknowledge it
					if (Device.RuntimePlatform == Device.iOS)
					{
						return true;
					}

					//Verify and Acknowledge
					var allowed = await CrossInAppBilling.Current.ConsumePurchaseAsync(purchase.ProductId, purchase.PurchaseToken);
					if (allowed)
					{
						return true;
					}
					else
					{
						return false;
					}
				}
				else
				{
					return false;
				}
			}
			catch (InAppBillingPurchaseException)
			{
				return false;
			}
			catch (Exception)
			{
				return false;
			}
			finally
			{
				await billing.DisconnectAsync();
			}
		}

		private async void ShowNotification(string text)
		{
			// Since the method is async void, callers cannot await the popup closing.
			var popup = new DisplayAlertView(AppResources.Notification, text, EnumInputType.Ok);
			await PopupNavigation.Instance.PushAsync(popup);
			await popup.PopupClosedTask;
		}

		private void _gameProgress_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Passing the original property name through lets bindings on this object react to
			// game progress changes such as Prompts.
			NotifyPropertyChanged(e.PropertyName);
		}

		public event PropertyChangedEventHandler PropertyChanged;

		private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		public void Dispose()
		{
			_gameProgress.PropertyChanged -= _gameProgress_PropertyChanged;
		}
	}
}
