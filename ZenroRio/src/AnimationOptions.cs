using Newtonsoft.Json.Linq;

namespace ZenroRio
{
    /// <summary>
    /// Animation options represented as a convenience class.
    /// </summary>
    public class AnimationOptions
    {
        /// <summary>
        /// Convenience constructor.
        /// </summary>
        /// <param name="interrupt">Indicates if the user action will interrupt or queue the animation.
        ///     A value of true will interrupt any currently running animation and a value of false will queue
        ///     the animation until all previous animations have completed.</param>
        public AnimationOptions(bool interrupt)
        {
            // Options are kept in a raw JObject so Raw can pass them on directly. The Interrupt
            // getter defaults to true when the key is missing.
            this.Interrupt = interrupt;
        }

        public JObject Raw { get { return this.options_; } }
        public bool Interrupt
        {
            get
            {
                return DesktopUtils.getJSONBool(this.options_, "interrupt", true);
            }
            set
            {
                DesktopUtils.updateJSONValue(this.options_, "interrupt", value);
            }
        }

        private JObject options_ = new JObject();
    }
}
