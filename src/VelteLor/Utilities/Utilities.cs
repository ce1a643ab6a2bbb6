/*
 * Window-layout helpers that measure text with TextRenderer, compute the point that centres a
 * child window over its parent, and count how many trailing characters must be dropped for a
 * string to fit a given width.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace VelteLor.Utilities
{
    public class Utilities
    {
        /// <summary>
        /// 入力された文字列の長さを取得するメソッド
        /// </summary>
        /// <param name="g"></param>
        /// <param name="str"></param>
        /// <param name="font"></param>
        /// <returns></returns>
        public static Size Get_StringHeight(Graphics g, String str, Font font)
        {
            // Despite the method name, the whole Size is returned, width included.
            return TextRenderer.MeasureText(g, str, font);
        }

        /// <summary>
        /// 親フォームのサイズ・位置、自分のサイズから、自分が表示されるフォーム位置を計算
        /// （センタリング）するメソッド
        /// </summary>
        /// <param name="parentSize"></param>
        /// <param name="parentLocation"></param>
        /// <param name="mySize"></param>
        /// <returns></returns>
        public static Point Get_MyLocation(Size parentSize, Point parentLocation, Size mySize)
        {
            // Integer division truncates. Example: an 800x600 parent at (100,50) and a 200x100
            // child give (100+400-100, 50+300-50) = (400, 300).
            return new Point
            {
                X = parentLocation.X + parentSize.Width / 2 - mySize.Width / 2,
                Y = parentLocation.Y + parentSize.Height / 2 - mySize.Height / 2
            };
        }

        /// <summary>
        /// 指定した指定幅に収まる文字列長を超える数を取得する
        /// （収まる最大文字数の決定時に使用）
        /// </summary>
        /// <param name="text"></param>
        /// <param name="font"></param>
        /// <param name="targetSize"></param>
        /// <returns></returns>
        public static int Get_OverNum(String text, Font font, Size targetSize)
        {
            int overNum = 0;

            // The bitmap only supplies a Graphics object to measure with, so targetSize needs a
            // positive width and height for the Bitmap constructor.
            Bitmap image = new Bitmap(targetSize.Width, targetSize.Height);
            Graphics offScreen = Graphics.FromImage(image);
            SizeF len = offScreen.MeasureString(text, font);
            // Removes characters from the end one at a time and re-measures the prefix until it
            // fits. The result is the number of characters removed.
            while (len.Width > targetSize.Width)
            {
                overNum++;
                String newText = text.Substring(0, text.Length - overNum);
                len = offScreen.MeasureString(newText, font);
            }
            offScreen.Dispose();
            image.Dispose();

            return overNum;
        }
    }
}
