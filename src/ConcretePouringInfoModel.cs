/*
 * Concrete pourings grouped under one date, with an explicit IsEmpty flag.
 */
using System;
using System.Collections.Generic;

namespace Pelberia.Mobile
{
    public class ConcretePouringInfoModel
    {
        public DateTime Date { get; set; }
        public bool IsEmpty { get; set; }
        public List<ConcretePouringModel> Models { get; set; }
    }
}
