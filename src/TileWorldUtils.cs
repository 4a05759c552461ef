// claimed by world helper
