/*
 * Supplies the title for the page at a given position.
 */
using System;

namespace SylaTor.Views.Tabs
{
    public interface TitleProvider
    {
        String GetTitle(int position);
    }

}
