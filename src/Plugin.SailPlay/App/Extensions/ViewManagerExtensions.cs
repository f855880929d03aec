/*
 * Helpers on the front-end view manager: rerunning a marketing calculation for as long as the user
 * agrees, and reading keyboard input with a fallback value.
 */
namespace Plugin.SailPlay.App.Extensions
{
    using Clients.SailPlay.ResponceContent;

    using Plugin.SailPlay.App.Extensions.Order.SailPlay;
    using Plugin.SailPlay.App.Helpers;

    using Polly;

    using Resto.Front.Api;
    using Resto.Front.Api.Data.Orders;
    using Resto.Front.Api.UI;

    using Serilog;

    public static class ViewManagerExtensions
    {
        public static void ShowRetryCalcIfError(this IViewManager viewManager, IOperationService operationService, IOrder order)
        {
            try
            {
                if (viewManager != null)
                {
                    // A result counts as a failure only when its status is not Ok, a null result
                    // included, and the user answers yes to the popup. The popup is therefore
                    // shown after every failed result, and a no ends the loop with that result. Up
                    // to 20 retries can follow the first attempt.
                    var retryPolicy = Polly.Policy<CalcResponceContent>
                        .HandleResult(item => item?.Status != CalcStatus.Ok && viewManager.ShowYesNoPopup(
                        CultureHelper.GetCultureString("string_share_calculation_error"),
                        CultureHelper.GetCultureString("string_failed_to_calculate_shares_for_this_order")));
                    retryPolicy
                        .Retry(
                            20,
                            (restResponse, retryNumber, context) => Log.Information(
                                "The request for the calculation of shares was unsuccessful, the user was prompted to repeat."))
                        .Execute(() => order.MarketingActionCalc(operationService).GetMarketingActionCalcData());
                }
                else
                {
                    // Without a view manager the calculation runs once and its result is not
                    // checked.
                    Log.Information("To re-request the calc, _viewManager was needed, it was empty, the re-request was skipped.");
                    order.MarketingActionCalc(operationService);
                }
            }
            catch (System.Exception e)
            {
                // Exceptions from either path are logged here and not rethrown.
                Log.Error(e, e.Message);
            }
        }

        /// <summary>
        /// Returns initialText when ShowKeyboard returns null.
        /// </summary>
        public static string FromKeyboard(
            this IViewManager viewManager,
            string name,
            string initialText = "",
            bool isMultiline = true,
            int maxLength = int.MaxValue,
            bool capitalize = false,
            bool isPassword = false) => viewManager.ShowKeyboard(name, initialText, isMultiline, maxLength, capitalize, isPassword) ?? initialText;
    }
}
