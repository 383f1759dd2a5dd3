/*
 * Plain holder for an accumulative bonus reply: the current step, the remaining time, a reward,
 * the resulting balance and a separate fortune-wheel reward, with ToString for logs.
 */
namespace Server.Response {
    public class FunAccumulativeBonusResponse {
        public int Step { get; set; }

        public long RemainingTime { get; set; }

        public int Reward { get; set; }

        public long Balance { get; set; }

        public int FortuneWheelReward { get; set; }

        public override string ToString() {
            return string.Format("Step: {0}, RemainingTime: {1}, Reward: {2}, Balance: {3}, FortuneWheelReward: {4}", this.Step, this.RemainingTime, this.Reward, this.Balance, this.FortuneWheelReward);
        }
    }
}
