/*
 * Extension methods that call JavaScript functions in the browser by name through IJSRuntime,
 * covering the built-in confirm and alert dialogs, page-defined functions and scrolling.
 */
using Microsoft.JSInterop;
using System;
using System.Threading.Tasks;

namespace LogSearchClient.Helpers
{
    public static class IJsRunTimeExtensionMethods
    {
        public static async ValueTask<bool> Confirm(this IJSRuntime jS, string message)
        {
            // Returns the user's choice from the browser's confirm dialog, which is true for OK.
            return await jS.InvokeAsync<bool>("confirm", message);
        }

        public static async ValueTask Alert(this IJSRuntime jS, string message)
        {
            await jS.InvokeVoidAsync("alert", message);
        }

        public static async ValueTask MyFunction1(this IJSRuntime jS)
        {
            await jS.InvokeVoidAsync("my_function1");
        }

        public static async ValueTask MyFunction2(this IJSRuntime jS, string message)
        {
            await jS.InvokeVoidAsync("my_function2", message);
        }

        public static void ScrollToElementId(this IJSRuntime jS, string id)
        {
            // The call is started but not awaited, so this returns before scrolling finishes and
            // any JavaScript error goes unobserved.
            jS.InvokeVoidAsync("scrollToElementId", id);
        }

        public static void ScrollToTop(this IJSRuntime jS)
        {
            jS.InvokeVoidAsync("scrollTop");
        }
    }
}
