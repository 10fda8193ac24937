/*
 * Shared base that makes every model an MvvmLight ObservableObject.
 */
using GalaSoft.MvvmLight;

namespace Fenrobex.Garderio.Models
{
    public class BaseModel : ObservableObject
    {
        public BaseModel()
        {
        }
    }
}
