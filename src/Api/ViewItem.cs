/*
 * A static item that can supply its own view. A subclass returns true from RenderView or
 * RenderCellView and builds the view in the matching Get method; the defaults return false and
 * null.
 */
using NordaLix.UI;
using NordaLix.UI.Theme;
using NordaLix.Utils;
using Xamarin.Forms;

namespace NordaLix.Api
{
	public abstract class ViewItem : StaticItem
	{
		public virtual bool RenderView()
		{
			return false;
		}

		public virtual View GetView(Parent parent, Page page, Design design, long index)
		{
			return null;
		}
		
		public virtual bool RenderCellView()
		{
			return false;
		}

		public virtual View GetCellView(Parent parent, Page page, Design design, long index)
		{
			return null;
		}
	}
}
